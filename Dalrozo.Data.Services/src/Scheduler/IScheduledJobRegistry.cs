using Dalrozo.Data.Models.OpenData;
using System.Collections.Generic;

namespace Dalrozo.Data.Services.Scheduler
{
    /// <summary>
    /// Manages the scheduled open-data sync tasks. Tasks are planned for a batch of requests at
    /// once but removed one at a time by request code, and each call returns a string for the
    /// caller to report.
    /// </summary>
    public interface IScheduledJobRegistry
    {
        /// <summary>
        /// Initialiser les tâches planifiées
        /// </summary>
        void Initialiser();

        /// <summary>
        /// Planifie la ré-synchronisation permanente de la requête fournie en paramètre
        /// </summary>
        /// <param name="requetes"></param>
        /// <returns></returns>
        string PlanifierRequete(IEnumerable<Requete> requetes);


        /// <summary>
        /// Retire la tâche planifiée pour la requête spécifiée
        /// </summary>
        /// <param name="code_requete"></param>
        /// <returns></returns>
        string SupprimerRequete(int code_requete);
    }
}
