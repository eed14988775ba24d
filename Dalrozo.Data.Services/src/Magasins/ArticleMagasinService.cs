/*
 * Reads store-article rows, with PostgreSQL handled apart: there, queries are loaded into memory
 * with ToList and rewrapped as IQueryable, so any later filtering runs in process rather than in
 * SQL. GetArticlesMagasinsInMagasins drops rows whose article or article model is archived, can
 * keep only rows changed since a timestamp, and can limit the result to a set of stores.
 */
using Dalrozo.Data.Models.Magasins;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
    public class ArticleMagasinService : Service<ArticleMagasin>, IArticleMagasinService
    {
        public ArticleMagasinService(IDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// On PostgreSQL the returned query is already loaded, so a caller adding more Where
        /// clauses filters the loaded rows in memory.
        /// </summary>
        public override IQueryable<ArticleMagasin> Queries(DateTime? upsizeTs)
        {
            if (Context.IsPostgre())
            {
                return base.Queries(upsizeTs).ToList().AsQueryable();
            }

            return base.Queries(upsizeTs);
        }

        /// <summary>
        /// A null magasinIds means no store filter. The PostgreSQL branch builds its own timestamp
        /// filter on Set() instead of calling Queries, and includes Article and its ArticleModele
        /// so the archive checks can be made.
        /// </summary>
        public IQueryable<ArticleMagasin> GetArticlesMagasinsInMagasins(IEnumerable<int> magasinIds, DateTime? upsizeTs = null)
        {
            if (Context.IsPostgre())
            {
                var q =
                    (upsizeTs.HasValue
                    ? Set().Include(z => z.Article).Include(x => x.Article.ArticleModele).Where(x => x.TimeStamp >= upsizeTs && !x.Article.Archivage && !x.Article.ArticleModele.Archivage)
                    : Set().Include(z => z.Article).Include(x => x.Article.ArticleModele).Where(x => !x.Article.Archivage && !x.Article.ArticleModele.Archivage).AsNoTracking()
                    );

                if (magasinIds != null)
                {
                    //Performance issue with pgsql enumerating in-memory seems to improve performance
                    q = q.ToList().AsQueryable().Where(artMag => magasinIds.Contains(artMag.MagasinId));
                }

                return q.ToList().AsQueryable();
            }

            // Without a timestamp the query is untracked; with one it goes through Queries, which
            // on this database stays a deferred query.
            var oq =
                upsizeTs.HasValue
                ? Queries(upsizeTs.Value).Where(x => !x.Article.Archivage && !x.Article.ArticleModele.Archivage)
                : Set().Where(x => !x.Article.Archivage && !x.Article.ArticleModele.Archivage).AsNoTracking()
                ;

            if (magasinIds != null)
            {
                oq = oq.Where(x => !x.Article.Archivage).Where(artMag => magasinIds.Contains(artMag.MagasinId));
            }

            return oq;
        }
    }
}
