/*
 * Serves EtatControle data through the shared Service base, changing only its default query so
 * that each returned state comes with its CategorieEtats loaded.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class EtatsControlesService : Service<EtatControle>, IEtatsControlesService
    {
        public EtatsControlesService(IDbContext dbContext)
            : base(dbContext)
        {
        }

        public override IQueryable<EtatControle> Queries(DateTime? upsizeTs = null)
        {
            return base.Queries(upsizeTs)
                .Include(ec => ec.CategorieEtats);

        }
    }
}
