/*
 * Returns TypePatrimoineWS reference rows as an untracked query. When the given text is not empty,
 * only labels that contain it, in any case, are kept.
 */
using System;
using System.Linq;
using System.Data;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    public class TypesPatrimoineWSService : Service<TypePatrimoineWS>, ITypesPatrimoineWSService
    {
        #region Constructeur
        public TypesPatrimoineWSService(
            IDbContext dbContext
        ) : base(dbContext)
        { }
        #endregion

        public IQueryable<TypePatrimoineWS> GetByLibelle(string libelle)
        {
            this.Context.AutoDetectChangesEnabled = false;

            var query = this.Queries();

            if (!String.IsNullOrEmpty(libelle))
            {
                query = query
                    .Where(tp => tp.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }

            this.Context.AutoDetectChangesEnabled = true;

            // With AsNoTracking the context keeps no snapshot of these rows, so edits made to them
            // are not saved by SaveChanges on this context.
            return query.AsNoTracking();
        }

    }
}
