/*
 * Reads FFVentilConso rows without change tracking, from the query the base Queries builds out of
 * the optional upsizeTs.
 */
using Dalrozo.Data.Models.Fluides;
using Dalrozo.Utils;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Fluides
{
    public class FFVentilConsoService : Service<FFVentilConso>, IFFVentilConsoService
    {
        public FFVentilConsoService(IDbContext dbContext) 
            : base(dbContext)
        {
        }

        public IQueryable<FFVentilConso> GetFFVentilConso(DateTime? upsizeTs = default(DateTime?))
        {
            if (Context.IsPostgre())
            {
                // On PostgreSQL ToList executes the query immediately and later LINQ runs in
                // memory; on other providers execution waits for the caller.
                return Queries(upsizeTs).AsNoTracking().ToList().AsQueryable();
            }
            else
            { 
                return Queries(upsizeTs).AsNoTracking();
            }
        }
    }
}
