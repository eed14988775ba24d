namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Types de facturation
    /// </summary>
    public enum TypeFacturation : short
    {
        /// <summary>
        /// Interne
        /// </summary>
        Interne = 1,
        /// <summary>
        /// Externe
        /// </summary>
        Externe = 2
    }
}
