/*
 * Serves EtatTravauxWS reference rows in two forms: the whole set as returned by
 * Set<EtatTravauxWS>(), and a query built from Set() that is filtered by label and untracked.
 */
using System;
using System.Linq;
using System.Data;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    public class EtatTravauxWSService : ServiceBaseClass<EtatTravauxWS>, IEtatTravauxWSService
    {
        #region Constructeur
        public EtatTravauxWSService(
            IDbContext dbContext
        ) : base(dbContext)
        { }
        #endregion


        #region Methodes Specifiques
        /// <summary>
        /// Unlike GetByLibelle, this applies neither a label filter nor AsNoTracking.
        /// </summary>
        public IQueryable<EtatTravauxWS> Get()
        {
            return this.Set<EtatTravauxWS>();
        }

        public IQueryable<EtatTravauxWS> GetByLibelle(string libelle)
        {
            this.Context.AutoDetectChangesEnabled = false;

            var query = this
                .Set()
                .AsNoTracking();


            if (!String.IsNullOrEmpty(libelle))
            {
                query = query
                    .Where(tp => tp.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }

            // The flag is set back to true before the query is returned, and the query itself has
            // not run yet.
            this.Context.AutoDetectChangesEnabled = true;

            return query.AsNoTracking();
        }
        #endregion

    }
}
