/*
 * Looks up CategorieRoleTiersWS reference rows and can narrow them to those whose label contains a
 * given text, ignoring case. The result is an untracked query that the caller can compose further
 * or run.
 */
using System;
using System.Linq;
using System.Data;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    public class CategoriesRoleTiersWSService : Service<CategorieRoleTiersWS>, ICategoriesRoleTiersWSService
    {
        #region Constructeur
        public CategoriesRoleTiersWSService(
            IDbContext dbContext
        ) : base(dbContext)
        { }
        #endregion

        public IQueryable<CategorieRoleTiersWS> GetByLibelle(string libelle)
        {
            this.Context.AutoDetectChangesEnabled = false;

            var query = this.Queries();

            // A null or empty label adds no filter, so every row from Queries() is returned.
            if (!String.IsNullOrEmpty(libelle))
            {
                query = query
                    .Where(crt => crt.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }

            this.Context.AutoDetectChangesEnabled = true;

            return query.AsNoTracking();
        }

    }
}
