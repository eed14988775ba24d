/*
 * Declares a query of SPCPrise records taking an optional upsize timestamp and an optional list of
 * vehicle ids, both defaulting to null.
 */
using Dalrozo.Data.Models.Carburants;
using Facture = Dalrozo.Data.Models.Carburants.SPCPrise;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Carburants
{
    public interface ISPCPriseService : IService<SPCPrise>
    {
        IQueryable<SPCPrise> GetRelevesCompteur(DateTime? upsizeTs = null, List<int> vehiculesIds = null);
    }
}
