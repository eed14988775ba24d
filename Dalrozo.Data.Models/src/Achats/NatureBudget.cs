namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Nature budget
    /// </summary>
    public enum NatureBudget : short
    {
        /// <summary>
        /// Réel
        /// </summary>
        Reel = 1,

        /// <summary>
        /// Ordre
        /// </summary>
        Ordre = 2
    }
}
