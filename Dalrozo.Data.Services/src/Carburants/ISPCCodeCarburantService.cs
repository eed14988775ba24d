/*
 * Declares a query of SPCCodeCarburant codes, optionally restricted by an upsize timestamp
 * argument.
 */
using Dalrozo.Data.Models.Carburants;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Carburants
{
    public interface ISPCCodeCarburantService : IService<SPCCodeCarburant>
    {
        IQueryable<SPCCodeCarburant> GetCodesCarburant(DateTime? upsizeTs = null);
    }
}
