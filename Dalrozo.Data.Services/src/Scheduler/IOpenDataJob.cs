using FluentScheduler;
using Dalrozo.Data.Models.OpenData;
using System.Web.Hosting;

namespace Dalrozo.Data.Services.Scheduler
{
    /// <summary>
    /// Tache planifiée pour la synchro des données.
    /// </summary>
    public interface IOpenDataJob : IJob, IRegisteredObject
    {
        /// <summary>
        /// Requête à synchroniser.
        /// </summary>
        Requete Requete { get; set; }
    }
}
