using System;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Data;
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Exit voucher line service; only the query differs by database.
    /// </summary>
    public class BonDeSortieArticlesService : Service<BonDeSortieArticle>, IBonDeSortieArticlesService
    {
        public BonDeSortieArticlesService(IDbContext dbContext) : base(dbContext)
        {
        }

        #region Méthodes de service


        /// <summary>
        /// On PostgreSQL the whole query is run and loaded into memory, so later filters, sorts and
        /// paging run in memory and not in SQL.
        /// </summary>
        public override IQueryable<BonDeSortieArticle> Queries(DateTime? upsizeTs)
        {
            // On utilise une liste tampon côté serveur pour éviter une 
            // erreur "Explicit construction of entity type" dans la requête d'origine.
            if (Context.IsPostgre())
                return base.Queries(upsizeTs).ToList().AsQueryable();

            return base.Queries(upsizeTs);
        }

        #endregion
    }
}
