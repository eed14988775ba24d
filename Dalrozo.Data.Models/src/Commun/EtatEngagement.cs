namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Etat engagement préalable
    /// </summary>
    public enum EtatEngagement : short
    {
        /// <summary>
        /// Pas engagement préalable non génère n° compta
        /// </summary>
        PasEngagementPrealable = 1,
        /// <summary>
        /// Engagement préalable génère n° compta
        /// </summary>
        EngagementPrealable = 2
    }
}
