namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Line of a transfer order: the quantity moved for one item towards a destination store item.
    /// </summary>
    public class BonDeTransfertArticle : Entity
    {
        #region Proprietes

        public int BonDeTransfertId { get; set; }
        public virtual BonDeTransfert BonDeTransfert { get; set; }

        public decimal QteTransferee { get; set; }

        public int ArticleId { get; set; }
        public virtual Article Article { get; set; }

        public int? PatrimoineHOMId { get; set; }
        public virtual Patrimoine.Patrimoine PatrimoineHOM { get; set; }

        public int? DemandeFournitureLigneId { get; set; }
        public virtual DemandeFournitureLigne DemandeFournitureLigne { get; set; }

        public int? ArticleMagasinDestinationId { get; set; }
        public virtual ArticleMagasin ArticleMagasinDestination { get; set; }

        #endregion
    }
}
