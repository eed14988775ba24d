namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Line of a stock exit slip: the quantity issued and reinstated for one item.
    /// </summary>
    public class BonDeSortieArticle : Entity
    {
        #region Proprietes

        public int BonDeSortieId { get; set; }
        public virtual BonDeSortie BonDeSortie { get; set; }

        public int? DemandeFournitureLigneId { get; set; }
        public virtual DemandeFournitureLigne DemandeFournitureLigne { get; set; }

        public decimal QteSortie { get; set; }

        public decimal QteReintegree { get; set; }

        public int ArticleId { get; set; }
        public virtual Article Article { get; set; }

        public int? PatrimoineHOMId { get; set; }
        public virtual Patrimoine.Patrimoine PatrimoineHOM { get; set; }

        #endregion
    }
}
