namespace Dalrozo.Data.Services.Scheduler
{
    /// <summary>
    /// Manages the scheduled alert task. TryInitialiser initialises only if no one else is already
    /// doing it, while Initialiser does not carry that guard. The other methods return strings for
    /// the caller to report.
    /// </summary>
    public interface IScheduledAlertesRegistry
    {
        /// <summary>
        /// Initialise les tâches planifiées uniquement si personne ne le fait déjà
        /// </summary>
        void TryInitialiser();

        /// <summary>
        /// Initialise les tâches planifiées
        /// </summary>
        /// <returns></returns>
        string Initialiser();

        /// <summary>
        /// Planifie la tache qui execute les alertes
        /// </summary>
        /// <returns></returns>
        string PlanifierAlertes();

        /// <summary>
        /// Supprime la tache qui execute les alertes
        /// </summary>
        /// <returns></returns>
        string SupprimerAlertes();
    }
}
