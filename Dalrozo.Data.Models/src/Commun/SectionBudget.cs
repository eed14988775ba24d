namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Section Budgétaire (Investissement / Fonctionnement)
    /// </summary>
    public enum SectionBudget : short
    {
        /// <summary>
        /// Fonctionnement
        /// </summary>
        Fonctionnement = 1,
        /// <summary>
        /// Investissement
        /// </summary>
        Investissement = 2,
    }
}
