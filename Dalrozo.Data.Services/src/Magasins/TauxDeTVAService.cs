/*
 * Provides the generic base service's operations for TauxDeTVA records, adding nothing of its own.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Services.Magasins
{
    public class TauxDeTVAService : Service<TauxDeTVA>, ITauxDeTVAService
    {
        public TauxDeTVAService(IDbContext dbContext) : base(dbContext)
        {
        }
    }
}
