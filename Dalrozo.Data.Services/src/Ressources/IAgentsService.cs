using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Ressources;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Ressources
{
    public partial interface IAgentsService : IService<Agent>
    {
        /// <summary>
        /// Retrouve les agents exécutants
        /// </summary>
        /// <returns>La liste des agents exécutants de l'application</returns>
        IQueryable<Agent> GetAgentsExecutants(DateTime? upsizeTs);

        /// <summary>
        /// Retrouve les agents complets
        /// </summary>
        /// <returns>La liste des agents complets de l'application</returns>
        IQueryable<Agent> GetAgentsForSynchro();

        /// <summary>
        /// Retourne le nombre d'agents exécutants
        /// </summary>
        /// <returns></returns>
        int GetAgentsExecutantsCount(DateTime? upsizeTs);
    }
}
