namespace Dalrozo.Data.Models.Mobilier
{
    /// <summary>
    /// Line of a furniture inventory slip; origin and destination assets are optional so a line
    /// can record an addition, a removal or a move.
    /// </summary>
    public class BonInventaireLigne : Entity
    {
        #region Proprietes

        public int BonInventaireId { get; set; }
        public virtual BonInventaire BonInventaire { get; set; }

        public int ArticleId { get; set; }

        public string NumeroInventaire { get; set; }

        public int? PatrimoineIdOrigine { get; set; }
        public virtual Patrimoine.Patrimoine PatrimoineOrigine { get; set; }

        public int? PatrimoineIdDestination { get; set; }

        public decimal Quantite { get; set; }

        #endregion
    }
}
