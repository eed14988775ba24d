/*
 * Reads FFTarificationNature rows without change tracking, from the query the base Queries builds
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
    public class FFTarificationNatureService : Service<FFTarificationNature>, IFFTarificationNatureService
    {
        public FFTarificationNatureService(IDbContext dbContext) 
            : base(dbContext)
        {
        }

        public IQueryable<FFTarificationNature> GetFFTarificationNature(DateTime? upsizeTs = default(DateTime?))
        {
            if (Context.IsPostgre())
            {
                // On PostgreSQL the rows are loaded now and wrapped as a queryable, so later
                // filters run in memory; other providers keep the query deferred until the caller
                // enumerates it.
                return Queries(upsizeTs).AsNoTracking().ToList().AsQueryable();
            }
            else
            {
                return Queries(upsizeTs).AsNoTracking();
            }
        }
    }
}
