namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Etat Facturation
    /// </summary>
    public enum EtatFacturation : short
    {
        /// <summary>
        /// Pas Facturé
        /// </summary>
        PasFacture = 1,
        /// <summary>
        /// Facturé
        /// </summary>
        Facture = 2
    }
}
