/*
 * Returns TypeValeurCaracteristiqueWS reference rows as a deferred, untracked query. It is
 * filtered on a label substring, ignoring case, when a label is supplied.
 */
using System;
using System.Linq;
using System.Data;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    public class TypesValeurCaracteristiqueWSService : Service<TypeValeurCaracteristiqueWS>, ITypesValeurCaracteristiqueWSService
    {
        #region Constructeur
        public TypesValeurCaracteristiqueWSService(
            IDbContext context
        )
            : base(context)
        { }
        #endregion

        public IQueryable<TypeValeurCaracteristiqueWS> GetByLibelle(string libelle)
        {
            // Change detection is switched off while the query is composed and set back to true
            // before returning, whichever branch is taken.
            this.Context.AutoDetectChangesEnabled = false;

            var query = this.Queries();

            if (!String.IsNullOrEmpty(libelle))
            {
                query = query
                    .Where(tp => tp.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }

            this.Context.AutoDetectChangesEnabled = true;

            return query.AsNoTracking();
        }

    }
}
