/*
 * Reads FFReleve rows without change tracking, from the query the base Queries builds out of the
 * optional upsizeTs.
 */
using Dalrozo.Data.Models.Fluides;
using Dalrozo.Utils;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Fluides
{
    public class FFReleveService : Service<FFReleve>, IFFReleveService
    {
        public FFReleveService(IDbContext dbContext) 
            : base(dbContext)
        {
        }

        public IQueryable<FFReleve> GetFFReleves(DateTime? upsizeTs = default(DateTime?))
        {
            if (Context.IsPostgre())
            {
                // For PostgreSQL, ToList runs the query here and further LINQ on the result runs
                // in memory; otherwise it stays a database query.
                return Queries(upsizeTs).AsNoTracking().ToList().AsQueryable();
            }
            else
            {
                return Queries(upsizeTs).AsNoTracking();
            }
        }
    }
}
