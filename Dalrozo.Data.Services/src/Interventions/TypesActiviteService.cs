/*
 * Service for reference activity types that adds a label search on LibelleComplet to the generic
 * Service base.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    public class TypesActiviteService : Service<Models.References.TypeActivite>, ITypesActiviteService
    {
        public TypesActiviteService(IDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// Uses the same matching as the control-model label search: an upper-cased substring test,
        /// no filter when libelleComplet is null or empty, and an untracked result.
        /// </summary>
        public IQueryable<Models.References.TypeActivite> GetByLibelle(string libelleComplet)
        {
            Context.AutoDetectChangesEnabled = false;

            var query = Queries();

            if (!string.IsNullOrEmpty(libelleComplet))
            {
                query = query.Where(na => !string.IsNullOrEmpty(na.LibelleComplet) && na.LibelleComplet.ToUpper().Contains(libelleComplet.ToUpper()));
            }


            Context.AutoDetectChangesEnabled = true;

            return query.AsNoTracking();
        }

    }
}
