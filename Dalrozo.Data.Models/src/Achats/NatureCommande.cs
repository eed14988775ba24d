namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Nature d'une commande
    /// </summary>
    public enum NatureCommande : short
    {
        /// <summary>
        /// Fourniture
        /// </summary>
        Fourniture = 1,
        /// <summary>
        /// Prestation
        /// </summary>
        Prestation = 2
    }
}
