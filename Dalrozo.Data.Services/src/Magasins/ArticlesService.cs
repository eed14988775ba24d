/*
 * Reads catalogue articles for the stores and serves an article's picture as an HTTP download.
 * Every list query drops archived items and is returned as a LINQ query. When the context reports
 * a Postgre database, results are loaded into memory first and handed back as an in-memory
 * queryable, so later filters run in process rather than in SQL. Store filtering goes through the
 * article–store service, which is obtained from a factory only when store ids are given. GetPhoto
 * wraps its reads between Context.Initialize(false) and Initialize(true). It falls back from the
 * model's own photo to photos of its category, sub-family, family and domain, then to a
 * placeholder image.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Services.Commun;
using System.Data.Entity;


namespace Dalrozo.Data.Services.Magasins
{
    public class ArticlesService : Service<Article>, IArticlesService
    {
        #region Private - Service Ids

        /// <summary>
        /// Source of the fallback photos that GetPhoto looks up by classification id.
        /// </summary>
        private IPhotosService PhotosService;

        #endregion // Private - Service Ids

        #region Private - Accesseurs

        /// <summary>
        /// Factory for the article–store service. It is invoked each time a store filter is
        /// applied, so the service is obtained only when magasinIds is non-empty.
        /// </summary>
        private System.Func<IArticleMagasinService> ArticleMagasinService { get; set; }

        #endregion // Private - Accesseurs

        public ArticlesService(IDbContext dbContext, System.Func<IArticleMagasinService> articleMagasinService, IPhotosService photosService)
            : base(dbContext)
        {
            this.ArticleMagasinService = articleMagasinService;
            this.PhotosService = photosService;
        }

        /// <summary>
        /// On Postgre the base query runs right away with ToList and is wrapped with AsQueryable,
        /// so any further Include or Where from callers works on the loaded list. Otherwise the
        /// base query stays deferred. upsizeTs is passed straight to the base query.
        /// </summary>
        public override IQueryable<Article> Queries(DateTime? upsizeTs = null)
        {
            if (Context.IsPostgre())
            {
                return base.Queries(upsizeTs).ToList().AsQueryable();
            }

            return base.Queries(upsizeTs);
        }

        #region Getters

        public IQueryable<Article> GetArticles()
        {
            // Keeps only articles whose model is not archived; the article's own Archivage flag is
            // not checked here, unlike in GetArticlesInMagasins. Results are sorted by model
            // designation, loaded with model, size, colour and packaging, and not change-tracked.
            // The query stays deferred on every database.
            return Set()
                .AsNoTracking()
                .OrderBy(i => i.ArticleModele.Designation)
                .Include(i => i.ArticleModele)
                .Include(i => i.Taille)
                .Include(i => i.Couleur)
                .Include(i => i.ConditionnementArticle)
                .Where(x => !x.ArticleModele.Archivage);
        }

        public IQueryable<Article> GetArticlesInMagasins(IEnumerable<int> magasinIds, DateTime? upsizeTs = null)
        {
            if (Context.IsPostgre())
            {
                Context.Initialize(false);

                // Both branches load the same navigation properties and drop archived articles and
                // articles of archived models. With upsizeTs, only articles whose TimeStamp is at
                // or after it are kept; for example, an upsizeTs of noon keeps an article stamped
                // at noon or later.
                var res = (!upsizeTs.HasValue
                    ? Set()
                        .Include(a => a.ArticleModele)
                        .Include(a => a.Taille)
                        .Include(a => a.Couleur)
                        .Include(a => a.ConditionnementArticle)
                        .Where(x => !x.Archivage && !x.ArticleModele.Archivage)
                        .AsNoTracking()
                    : Set()
                        .Include(a => a.ArticleModele)
                        .Include(a => a.Taille)
                        .Include(a => a.Couleur)
                        .Include(a => a.ConditionnementArticle)
                        .Where(x => x.TimeStamp >= upsizeTs && !x.Archivage && !x.ArticleModele.Archivage)
                        .AsNoTracking());

                // A null or empty magasinIds means no store filter, so every non-archived article
                // is returned.
                if (magasinIds != null && magasinIds.Count() > 0)
                {
                    var artMagService = this.ArticleMagasinService();
                    // The article ids are loaded into a deduplicated list first, so the article
                    // query matches against a fixed set of ids with Contains rather than a nested
                    // query.
                    var artIds = artMagService.GetArticlesMagasinsInMagasins(magasinIds).Select(x => x.ArticleId).Distinct().ToList();
                    res = res.AsNoTracking().Where(art => artIds.Contains(art.Id));
                }

                // Materialising here runs the whole query before Initialize(true), so the caller
                // receives data that is already loaded.
                var list = res.ToList().AsQueryable();

                Context.Initialize(true);
                return list;
            }
            else
            {
                // Without upsizeTs the raw set is used; with it, Queries(upsizeTs.Value) applies
                // the base class's timestamp handling. No navigation properties are included in
                // this branch.
                var tmp = !upsizeTs.HasValue
                    ? Set().Where(x => !x.Archivage && !x.ArticleModele.Archivage)
                    : Queries(upsizeTs.Value).Where(x => !x.Archivage && !x.ArticleModele.Archivage);

                if (magasinIds != null && magasinIds.Count() > 0)
                {
                    var artMagService = this.ArticleMagasinService();
                    var artMagQuery = artMagService.GetArticlesMagasinsInMagasins(magasinIds);
                    // The store query is embedded as a subquery, so the database evaluates the
                    // filter when the returned query is enumerated, not at this point.
                    tmp = tmp
                        .AsNoTracking()
                        .Where(art => artMagQuery.Select(p => p.ArticleId).Contains(art.Id));
                }

                return tmp;
            }
        }

        public IQueryable<Article> GetArticlesForMobile()
        {
            // Builds on GetArticles, so the archived-model filter and the ordering still apply. It
            // adds each article's store links and their locations for the mobile client.
            var tmp = GetArticles()
                .Include(x => x.ArticleModele)
                .Include(x => x.ArticleMagasins)
                .Include(x => x.ArticleMagasins.Select(am => am.MagasinLocalisation));
            if (Context.IsPostgre())
            {
                // On Postgre the query is executed here and the loaded list is returned as a
                // queryable.
                tmp = tmp.ToList().AsQueryable();
            }
            return tmp;
        }

        #endregion // Getters

        /// <summary>
        /// Looks up the article by id with its model, photos and classification, then picks the
        /// bytes and file name to send. Example: an article with no model photo, a category id with
        /// no category photo, and a sub-family id that has a photo gets that photo, named SFA_
        /// followed by the sub-family label.
        /// </summary>
        public HttpResponseMessage GetPhoto(HttpRequestMessage request, int id)
        {
            Context.Initialize(false);
            byte[] photoData = null;
            string prefixe = string.Empty; string postfixe = string.Empty;
            // Default download name, kept when no photo is found and the placeholder is sent.
            string fileName = $"photo_{id.ToString()}";

            var article = Queries().AsNoTracking()
                .Include(i => i.ArticleModele)
                .Include(i => i.ArticleModele.Photos)
                .Include(i => i.ArticleModele.Domaine)
                .Include(i => i.ArticleModele.Famille)
                .Include(i => i.ArticleModele.SousFamille)
                .Include(i => i.ArticleModele.CategorieArticle)
                .FirstOrDefault(x => x.Id == id);

            // S'il n'y a pas de photo, afficher la photo non disponible
            if (article == null || article.ArticleModele == null || article.ArticleModele.Photos.Count == 0)
            {
                // Placeholder bytes are loaded first and are replaced only when a classification
                // photo is found.
                photoData = ImageHelper.GetBytesFromImageNonDispo();

                Photo photo = null;

                // An unknown id, or an article without a model, skips the lookups and gets the
                // placeholder under the name photo_{id}.
                if (article != null && article.ArticleModele != null)
                {
                    // Catégorie
                    if (article.ArticleModele.CategorieArticleId != null)
                    {
                        // Takes the first photo tied to the same category. The cascade runs
                        // category, sub-family, family, domain, and each level is queried only
                        // when the previous one found nothing and its own id is set.
                        photo = PhotosService.Queries().AsNoTracking()
                        .FirstOrDefault(p => p.CategorieArticleId != null && p.CategorieArticleId == article.ArticleModele.CategorieArticleId);

                        if (photo == null)
                        {
                            // Sous-Famille
                            if (article.ArticleModele.SousFamilleId != null)
                            {
                                photo = PhotosService.Queries().AsNoTracking()
                                .FirstOrDefault(p => p.SousFamilleId != null && p.SousFamilleId == article.ArticleModele.SousFamilleId);
                            }

                            if (photo == null)
                            {
                                // Famille
                                if (article.ArticleModele.FamilleId != null)
                                {
                                    photo = PhotosService.Queries().AsNoTracking()
                                    .FirstOrDefault(p => p.FamilleId != null && p.FamilleId == article.ArticleModele.FamilleId);
                                }

                                if (photo == null)
                                {
                                    // Domaine
                                    if (article.ArticleModele.DomaineId != null)
                                    {
                                        photo = PhotosService.Queries().AsNoTracking()
                                        .FirstOrDefault(p => p.DomaineId != null && p.DomaineId == article.ArticleModele.DomaineId);
                                    }

                                    // The domain level is the last one. If it also finds nothing,
                                    // photoData stays the placeholder and prefixe and postfixe
                                    // stay empty.
                                    if (photo != null)
                                    {
                                        photoData = photo.Image;
                                        prefixe = "DOM";
                                        postfixe = article.ArticleModele.Domaine.Libelle;
                                    }
                                }
                                else
                                {
                                    photoData = photo.Image;
                                    prefixe = "FAM";
                                    postfixe = article.ArticleModele.Famille.Libelle;
                                }
                            }
                            else
                            {
                                photoData = photo.Image;
                                prefixe = "SFA";
                                postfixe = article.ArticleModele.SousFamille.Libelle;
                            }
                        }
                        else
                        {
                            photoData = photo.Image;
                            prefixe = "CAT";
                            postfixe = article.ArticleModele.CategorieArticle.Libelle;
                        }
                    }
                    else
                    {
                        // Sous-Famille
                        if (article.ArticleModele.SousFamilleId != null)
                        {
                            // Same cascade as above, starting at the sub-family because the model
                            // has no category. photo is still null here, so the checks below
                            // behave as in the category branch.
                            photo = PhotosService.Queries().AsNoTracking()
                            .FirstOrDefault(p => p.SousFamilleId != null && p.SousFamilleId == article.ArticleModele.SousFamilleId);
                        }

                        if (photo == null)
                        {
                            // Famille
                            if (article.ArticleModele.FamilleId != null)
                            {
                                photo = PhotosService.Queries().AsNoTracking()
                                .FirstOrDefault(p => p.FamilleId != null && p.FamilleId == article.ArticleModele.FamilleId);
                            }

                            if (photo == null)
                            {
                                // Domaine
                                if (article.ArticleModele.DomaineId != null)
                                {
                                    photo = PhotosService.Queries().AsNoTracking()
                                    .FirstOrDefault(p => p.DomaineId != null && p.DomaineId == article.ArticleModele.DomaineId);
                                }

                                if (photo != null)
                                {
                                    photoData = photo.Image;
                                    prefixe = "DOM";
                                    postfixe = article.ArticleModele.Domaine.Libelle;
                                }
                            }
                            else
                            {
                                photoData = photo.Image;
                                prefixe = "FAM";
                                postfixe = article.ArticleModele.Famille.Libelle;
                            }
                        }
                        else
                        {
                            photoData = photo.Image;
                            prefixe = "SFA";
                            postfixe = article.ArticleModele.SousFamille.Libelle;
                        }
                    }

                    // The file name joins the level code (CAT, SFA, FAM or DOM) and that level's
                    // label; for example, FAM_ followed by the family label.
                    if (photo != null)
                    {
                        fileName = $"{prefixe}_{postfixe}";
                    }
                }
            }
            else
            {
                // When the model has its own photos, the first one in the loaded collection is
                // sent.
                photoData = article.ArticleModele.Photos.First().Image;
                fileName = $"photo_{id.ToString()}";
            }

            // Called once the reads are finished and before the response is built, pairing with
            // Initialize(false) at the start.
            Context.Initialize(true);
            // The response body is a copy of the bytes taken from the stream. ContentLength is set
            // from the stream length, which equals the byte array length.
            using (MemoryStream ms = new MemoryStream(photoData))
            {
                var result = new HttpResponseMessage();
                result.Content = new ByteArrayContent(ms.ToArray());
                // A Content-Disposition of attachment, with the chosen file name, makes clients
                // treat the image as a download.
                result.Content.Headers.ContentDisposition = new ContentDispositionHeaderValue("attachment");
                result.Content.Headers.ContentDisposition.FileName = fileName;
                result.Content.Headers.ContentLength = ms.Length;

                return result;
            }
        }
    }
}
