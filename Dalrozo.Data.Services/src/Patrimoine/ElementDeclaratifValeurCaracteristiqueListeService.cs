/*
 * Reads list entries tied to declared element characteristic values, either for one parent id or
 * for a batch of mobile values. The single-id query is run at once on PostgreSQL and deferred
 * otherwise; the batch read turns off context caching first and returns a materialized list.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class ElementDeclaratifValeurCaracteristiqueListeService : ServiceBaseClass<ElementDeclaratifValeurCaracteristiqueListe>, IElementDeclaratifValeurCaracteristiqueListeService
    {
        public ElementDeclaratifValeurCaracteristiqueListeService(IDbContext dbContext) : base(dbContext)
        { }

        public IQueryable<ElementDeclaratifValeurCaracteristiqueListe> GetByElementDeclaratifValeurCaracteristiqueId(int elementDeclaratifValeurCaracteristiqueId)
        {
            if (Context.IsPostgre())
                return Set<ElementDeclaratifValeurCaracteristiqueListe>().Where(x => x.ElementDeclaratifValeurCaracteristiqueId == elementDeclaratifValeurCaracteristiqueId).ToList().AsQueryable();
            else
                return Set<ElementDeclaratifValeurCaracteristiqueListe>().Where(x => x.ElementDeclaratifValeurCaracteristiqueId == elementDeclaratifValeurCaracteristiqueId);
        }

        public List<ElementDeclaratifValeurCaracteristiqueListe> GetFromEDVC(List<ElementValeurCaracteristiqueMobile> listEDVC)
        {
            // Caching is turned off before the batch read, as in the other mobile batch methods.
            Context.Initialize(useCache: false);

            // Because the outer list is in memory, this is a LINQ to Objects join: the whole
            // list-entry table is read untracked and matched on Id in memory. An entry is returned
            // once per input item with that Id, so duplicate input ids give duplicate results.
            return listEDVC.Join(Set<ElementDeclaratifValeurCaracteristiqueListe>().AsNoTracking(),
                    edvcs => edvcs.Id,
                    edvcls => edvcls.ElementDeclaratifValeurCaracteristiqueId,
                    (edvcs, edvcls) => edvcls
                    ).ToList();
        }
    }
}
