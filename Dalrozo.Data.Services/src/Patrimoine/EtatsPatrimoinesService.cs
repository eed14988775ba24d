/*
 * Returns the EtatPatrimoine rows carrying one fixed type value, as a deferred query that callers
 * can compose further before running it.
 */
using System.Linq;
using Dalrozo.Data;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class EtatsPatrimoinesService :
        Service<EtatPatrimoine>,
        IEtatsPatrimoinesService
    {
        public EtatsPatrimoinesService(
            IDbContext dbContext)
            : base(dbContext)
        {
        }

        public IQueryable<EtatPatrimoine> GetEtatPatrimoineHOM()
        {
            const int masqTypeHomeOut = 224;

            // The match is on exact equality, so a row holding 224 with any further bit set is
            // left out.
            var queryable = Set()
                                .Where(ep => ep.MasqTypePatrimoine ==
                                             masqTypeHomeOut);

            return queryable;
        }
    }
}
