using FluentScheduler;
using System.Web.Hosting;

namespace Dalrozo.Data.Services.Scheduler
{
    /// <summary>
    /// Tache planifiée pour l'exécution des alertes.
    /// </summary>
    public interface IAlertesJob : IJob, IRegisteredObject
    {
        /// <summary>
        /// Execute la tache planifiée.
        /// </summary>
        void Execute();
    }
}
