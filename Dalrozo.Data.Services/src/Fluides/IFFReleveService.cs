using System;
using System.Linq;
using Dalrozo.Data.Models.Fluides;

namespace Dalrozo.Data.Services.Fluides
{
    /// <summary>
    /// Interface pour la gestion des relevés
    /// </summary>
    public interface IFFReleveService : IService<FFReleve>
    {
        /// <summary>
        /// Vurvey des relevés pour le web API
        /// </summary>
        /// <returns></returns>
        IQueryable<FFReleve> GetFFReleves(DateTime? upsizeTs = null);
    }
}
