/*
 * Lists the article lots a user should be warned about at or before expiry, matching each lot to
 * that user's active alerts through the article model. Results are sorted by expiry date, then
 * article number, then lot number, with the article's model, size, colour, packaging and store
 * loaded.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Magasins
{
    public class AlertesLotsService : Service, IAlertesLotsService
    {
        public AlertesLotsService(IDbContext dbContext) : base(dbContext)
        {
        }
        
        /// <summary>
        /// A lot is kept when its expiry day, less the alert's anticipation days, is today or
        /// earlier. For example, with expiry on the 10th and 3 days of anticipation, it appears
        /// from the 7th. Lots with no expiry date are never returned.
        /// </summary>
        public IQueryable<ArticleLot> GetAlertes(int utilisateurId)
        {
            var articles = Set<Article>();
            var articlesLots = Set<ArticleLot>();
            
            // On Oracle both tables are read whole into memory, then joined and filtered there
            // with plain DateTime arithmetic. The resulting list is wrapped back as a queryable.
            // Related entities are included before the read, because Include no longer applies
            // once the data is loaded.
            if (Context.IsOracle())
            {                    
                return Set<AlerteLot>().ToList().Join(articlesLots.Include(a => a.ArticleMagasin.Article.ArticleModele).Include(a => a.ArticleMagasin.Magasin).Include(a => a.ArticleMagasin.Article.Taille).Include(a => a.ArticleMagasin.Article.Couleur).Include(a => a.ArticleMagasin.Article.ConditionnementArticle).ToList(), alerte => alerte.ArticleModeleId, articleLot => articleLot.ArticleMagasin.Article.ArticleModeleId, (alerte, articleLot) => new { alerte, articleLot })
                    .Where(a =>
                        a.alerte.Actif && a.alerte.UtilisateurId == utilisateurId &&
                        a.articleLot.DatePeremption != null &&
                        (a.articleLot.DatePeremption.Value.Date <= DateTime.Today ||
                         a.articleLot.DatePeremption.Value.Date.AddDays(-a.alerte.NbJoursAnticipationAlerte) <= DateTime.Today))
                    .OrderBy(a => a.articleLot.DatePeremption)
                    .ThenBy(a => a.articleLot.ArticleMagasin.Article.Numero)
                    .ThenBy(a => a.articleLot.Numero)
                    .Select(a => a.articleLot)
                    .AsQueryable();
            }
            
            // Elsewhere the whole query runs in the database, with DbFunctions truncating the time
            // and shifting the date in SQL.
            return Set<AlerteLot>().Join(articlesLots, alerte => alerte.ArticleModeleId, articleLot => articleLot.ArticleMagasin.Article.ArticleModeleId, (alerte, articleLot) => new { alerte, articleLot })
                .Where(a =>
                    a.alerte.Actif && a.alerte.UtilisateurId == utilisateurId &&
                    a.articleLot.DatePeremption != null &&
                    (DbFunctions.TruncateTime(a.articleLot.DatePeremption) <= DateTime.Today ||
                     DbFunctions.AddDays(DbFunctions.TruncateTime(a.articleLot.DatePeremption), -a.alerte.NbJoursAnticipationAlerte) <= DateTime.Today))
                .OrderBy(a => a.articleLot.DatePeremption)
                .ThenBy(a => a.articleLot.ArticleMagasin.Article.Numero)
                .ThenBy(a => a.articleLot.Numero)
                .Select(a => a.articleLot)
                .Include(a => a.ArticleMagasin.Article.ArticleModele)
                .Include(a => a.ArticleMagasin.Magasin)
                .Include(a => a.ArticleMagasin.Article.Taille)
                .Include(a => a.ArticleMagasin.Article.Couleur)
                .Include(a => a.ArticleMagasin.Article.ConditionnementArticle);
        }
    }
}
