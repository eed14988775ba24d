namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Etat d'un Devis
    /// </summary>
    public enum EtatDevis : short
    {
        /// <summary>
        /// Aucun
        /// </summary>
        Aucun = 0,

        /// <summary>
        /// Demandé
        /// </summary>
        Demande = 1,

        /// <summary>
        /// Etabli
        /// </summary>
        Etabli = 2,

        /// <summary>
        /// Accepté
        /// </summary>
        Accepte = 3,

        /// <summary>
        /// Refusé
        /// </summary>
        Refuse = 4,
        /// <summary>
        /// Accepté sans engagement
        /// </summary>
        AccepteSansEngagement = 6,

        /// <summary>
        /// Accepté Partiellement
        /// </summary>
        AcceptePartiellement = 7,

        /// <summary>
        /// Accepté Partiellement Sans Engagement
        /// </summary>
        AcceptePartiellementSansEngagement = 8,

        /// <summary>
        /// Non établi
        /// </summary>
        NonEtabli = 9
    }
}
