namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    /// <summary>
    /// The QUARITO Interface
    /// </summary>
    public interface ITPMService : IService
    {
        /// <summary>
        /// Check if QUARITO referentiel is up to date
        /// </summary>
        /// <returns></returns>
        bool IsReferentielUpdated();

        /// <summary>
        /// Synchronize Tiers
        /// </summary>
        void Synchronize();

        /// <summary>
        /// TMP is less restrictive about what a valid tiers code is, while DALROZO CB requires a correct format (ie few control).
        /// This process should be used only during the initial import and then occasionnaly in case of big mistake.
        /// We prefer that most of the code correction is done in QUARITO.
        /// </summary>
        void MAJCodeCompletTiers();
    }
}
