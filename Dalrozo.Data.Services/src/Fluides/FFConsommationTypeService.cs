/*
 * Reads FFConsommationType rows without change tracking, from the query the base Queries builds
 * out of the optional upsizeTs.
 */
using Dalrozo.Data.Models.Fluides;
using Dalrozo.Utils;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Fluides
{
    public class FFConsommationTypeService : Service<FFConsommationType>, IFFConsommationTypeService
    {
        public FFConsommationTypeService(IDbContext dbContext) 
            : base(dbContext)
        {
        }

        public IQueryable<FFConsommationType> GetFFConsommationType(DateTime? upsizeTs = default(DateTime?))
        {
            if (Context.IsPostgre())
            {
                // On PostgreSQL the query runs at once and the rows are wrapped as a queryable, so
                // any LINQ a caller adds runs in memory; other providers get the deferred query.
                return Queries(upsizeTs).AsNoTracking().ToList().AsQueryable();
            }
            else
            {
                return Queries(upsizeTs).AsNoTracking();
            }
        }
    }
}
