/*
 * Exposes ArticleFabriquant records through the generic base service.
 */
using Dalrozo.Data.Models.Magasins;
using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
    public class ArticleFabriquantService : Service<ArticleFabriquant>, IArticleFabriquantService
    {
        public ArticleFabriquantService(IDbContext dbContext) : base(dbContext)
        {
        }
        
        public override IQueryable<ArticleFabriquant> Queries(System.DateTime? upsizeTs)
        {
            // On PostgreSQL the base query is executed immediately, so any operators that callers
            // add afterward run in memory over the loaded list.
            if (Context.IsPostgre())
                return base.Queries(upsizeTs).ToList().AsQueryable();
            else
                return base.Queries(upsizeTs);
        }
    }
}
