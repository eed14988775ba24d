/*
 * Looks up ValeurCaracteristiqueListeReleve rows for given releve records by matching each input
 * Id to ReleveId; both overloads call Context.Initialize(false) first, then materialize the result
 * as an array or list.
 */
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.DTOs.Patrimoine;
using System.Data.Entity;

namespace Dalrozo.Data.Services.Commun
{
    public class ValeurCaracteristiqueListeReleveService : ServiceBaseClass<ValeurCaracteristiqueListeReleve>, IValeurCaracteristiqueListeReleveService
    {
        public ValeurCaracteristiqueListeReleveService(IDbContext dbContext)
            : base(dbContext)
        { }

        public ValeurCaracteristiqueListeReleve[] GetFromReleve(EquipementValeurCaracteristiqueReleveDalrozoDb[] listEQVCR)
        {
            this.Context.Initialize(false);
            // Enumerable.Join applies because the outer side is an in-memory array, so the whole
            // untracked set is read; a null array throws, and duplicate input Ids repeat their
            // matches.
            var query = listEQVCR.Join(this.Set<ValeurCaracteristiqueListeReleve>().AsNoTracking(), EQVCR => EQVCR.Id, EQVCLR => EQVCLR.ReleveId, (EQVCR, EQVCLR) => EQVCLR);
            return query.ToArray();
        }

        public List<ValeurCaracteristiqueListeReleve> GetFromReleve(List<ElementValeurCaracteristiqueReleveDalrozoDb> listEDVCR)
        {
            this.Context.Initialize(false);
            var query = listEDVCR.Join(this.Set<ValeurCaracteristiqueListeReleve>().AsNoTracking(), EDVCR => EDVCR.Id, EDVCLR => EDVCLR.ReleveId, (EDVCR, EDVCLR) => EDVCLR);
            return query.ToList();
        }
    }
}
