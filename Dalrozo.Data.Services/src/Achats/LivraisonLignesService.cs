/*
 * Serves LivraisonLigne through the generic service and changes only how Queries runs.
 */
using System;
using System.Linq;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Services.Achats
{
    public interface ILivraisonLignesService : IService<LivraisonLigne>
    {
    }

    public class LivraisonLignesService : Service<LivraisonLigne>, ILivraisonLignesService
    {
        public LivraisonLignesService(IDbContext dbContext) : base(dbContext)
        {
        }

        public override IQueryable<LivraisonLigne> Queries(DateTime? upsizeTs)
        {
            // When IsPostgre is true, the base query executes at once and is wrapped in memory, so
            // any filter a caller adds later runs in the process, not in SQL.
            if (Context.IsPostgre()) {
                return base.Queries(upsizeTs).ToList().AsQueryable();
            }

            return base.Queries(upsizeTs);
        }
    }
}
