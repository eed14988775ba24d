namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Types de la facture
    /// </summary>
    public enum TypeFacture : short
    {
        /// <summary>
        /// Facture
        /// </summary>
        Facture = 1,

        /// <summary>
        /// Avoir
        /// </summary>
        Avoir = 2
    }
}
