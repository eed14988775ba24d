/*
 * Lists TypeTiersWS reference rows for lookup, with an optional label filter that ignores case and
 * no change tracking on the returned query.
 */
using System;
using System.Linq;
using System.Data;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    public class TypesTiersWSService : Service<TypeTiersWS>, ITypesTiersWSService
    {
        #region Constructeur
        public TypesTiersWSService(
            IDbContext dbContext
        ) : base(dbContext)
        { }
        #endregion

        public IQueryable<TypeTiersWS> GetByLibelle(string libelle)
        {
            this.Context.AutoDetectChangesEnabled = false;

            var query = this.Queries();

            if (!String.IsNullOrEmpty(libelle))
            {
                // Upper-casing both the column and the argument makes "tiers" match "TIERS" or
                // "Tiers".
                query = query
                    .Where(tt => tt.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }

            this.Context.AutoDetectChangesEnabled = true;

            return query.AsNoTracking();
        }

    }
}
