/*
 * Returns EtatDemandeWS reference rows as an untracked query, filtered by label when a label is
 * given. The query is only built here and runs when the caller enumerates it.
 */
using System;
using System.Linq;
using System.Data;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    public class EtatDemandeWSService : ServiceBase<EtatDemandeWS>, IEtatDemandeWSService
    {
        #region Constructeur
        public EtatDemandeWSService(
            IDbContext dbContext
        )
            : base(dbContext)
        { }
        #endregion

        public IQueryable<EtatDemandeWS> GetByLibelle(string libelle)
        {
            this.Context.AutoDetectChangesEnabled = false;

            var query = this.Queries();

            if (!String.IsNullOrEmpty(libelle))
            {
                // Both sides are upper-cased, so the match ignores case: "cours" matches "En
                // Cours".
                query = query
                    .Where(tp => tp.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }

            this.Context.AutoDetectChangesEnabled = true;

            return query.AsNoTracking();
        }

    }
}
