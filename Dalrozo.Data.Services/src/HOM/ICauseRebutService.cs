using Dalrozo.Data.Models.HOM;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.HOM
{
    /// <summary>
    /// Service de la mise au rebut
    /// </summary>
    public interface ICauseRebutService : IService<CauseRebut>
    {
        /// <summary>
        /// Recupére les données depuis une date
        /// </summary>
        /// <param name="upsizeTs"></param>
        /// <returns></returns>
        IQueryable<CauseRebut> GetCausesDeMiseAuRebut(DateTime? upsizeTs = null);
    }
}
