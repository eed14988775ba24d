/*
 * Builds a deferred, untracked query over non-archived NaturePatrimoine rows, narrowed by
 * whichever of parent id, patrimoine type and label fragment the caller supplies. A null id or a
 * null or empty label adds no filter, and the label match ignores letter case and may hit anywhere
 * inside LibelleComplet.
 */
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class NaturePatrimoineService : Service<NaturePatrimoine>, INaturePatrimoineService
    {
        public NaturePatrimoineService(IDbContext dbContext) : base(dbContext)
        {
        }

        public IQueryable<NaturePatrimoine> GetByCriteres(int? naturePatrimoinePereId, int? typePatrimoineId, string libelleComplet)
        {
            Context.AutoDetectChangesEnabled = false;
            var query = Queries().AsNoTracking().Where(np => !np.Archive);

            if (naturePatrimoinePereId != null)
                query = query.Where(np => np.NaturePatrimoinePereId != null && np.NaturePatrimoinePereId == naturePatrimoinePereId);
            if (typePatrimoineId != null)
                query = query.Where(np => (int)np.TypePatrimoine == typePatrimoineId);
            if (!string.IsNullOrEmpty(libelleComplet))
                query = query.Where(np => np.LibelleComplet.ToUpper().Contains(libelleComplet.ToUpper()));

            Context.AutoDetectChangesEnabled = true;
            return query;
        }
    }
}
