/*
 * Builds a query over RoleTiersWS rows from up to four optional criteria. Each criterion that is
 * given adds a Where, so they combine with AND, and the result is returned untracked.
 */
using System;
using System.Linq;
using System.Data;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    public class RolesTiersWSService : Service<RoleTiersWS>, IRolesTiersWSService
    {
        #region Constructeur
        public RolesTiersWSService(
            IDbContext dbContext
        ) : base(dbContext)
        { }
        #endregion

        public IQueryable<RoleTiersWS> GetByCriteres(int? categorieId, int? typeTiersId, int? typePatrimoineId, string libelle)
        {
            this.Context.AutoDetectChangesEnabled = false;

            var query = this.Queries();

            // A null criterion is skipped rather than compared with null.
            if (categorieId != null)
            {
                query = query
                    .Where(rt => rt.CategorieRoleTiersId == categorieId);
            }

            if (typeTiersId != null)
            {
                // Bitmask test: a role matches when every bit of typeTiersId is set in
                // MasqTypeTiers. Mask 6 (binary 110) matches id 2 but not id 1, and id 0 matches
                // every role.
                query = query
                    .Where(rt => (rt.MasqTypeTiers & typeTiersId) == typeTiersId);
            }

            if (typePatrimoineId != null)
            {
                // The same bit test, applied to MasqTypePatrimoine.
                query = query
                    .Where(rt => (rt.MasqTypePatrimoine & typePatrimoineId) == typePatrimoineId);
            }

            if (!String.IsNullOrEmpty(libelle))
            {
                query = query
                    .Where(rt => rt.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }

            this.Context.AutoDetectChangesEnabled = true;

            return query.AsNoTracking();
        }

    }
}
