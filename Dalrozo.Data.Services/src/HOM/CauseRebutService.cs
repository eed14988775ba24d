/*
 * Returns CauseRebut rows from the base Queries(upsizeTs) without change tracking; when
 * Context.IsPostgre() is true, results are first loaded into memory and re-exposed as IQueryable.
 */
using System;
using System.Linq;
using Dalrozo.Data.Models.HOM;

namespace Dalrozo.Data.Services.HOM {
    public class CauseRebutService : Service<CauseRebut>, ICauseRebutService {
        public CauseRebutService(IDbContext dbContext) : base(dbContext) { }

        public IQueryable<CauseRebut> GetCausesDeMiseAuRebut(DateTime? upsizeTs = null)
        => Context.IsPostgre() ? Queries(upsizeTs).AsNoTracking().ToList().AsQueryable() : Queries(upsizeTs).AsNoTracking();
    }
}
