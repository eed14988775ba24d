namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// VAT rate, referenced by item models.
    /// </summary>
    public class TauxDeTVA : Entity
    {
        #region Proprietes
        public decimal Taux { get; set; }
        #endregion
    }
}
