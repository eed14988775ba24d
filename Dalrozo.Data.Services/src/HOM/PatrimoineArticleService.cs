/*
 * Builds assignment labels and id lists for PatrimoineArticle items read without change tracking.
 * GetPatrimoineArticleIds and GetPatrimoineArticleByIds apply the same eligibility filter, so ids
 * from the first can be passed to the second to get lightweight PatrimoineArticleCB copies. One
 * label rule, written out three times, turns an item's store or current assignment into text such
 * as "Magasin: ..." or "Agent: ..."; GetAffectationCourante applies it to one item and
 * GetLibellesAffectationsCourantes to every inventoried Habillement, Outillage or Materiel item.
 * The list-building methods call Context.Initialize(false) before reading and
 * Context.Initialize(true) after.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models;
using Dalrozo.Utils;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.DTOs.HOM;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.HOM
{
    public class PatrimoineArticleService : Service<PatrimoineArticle>, IPatrimoineArticleService
    {
        public PatrimoineArticleService(IDbContext dbContext) 
            : base(dbContext)
        {
        }

        /// <summary>
        /// Returns the ids of items that are not archived or Desinvesti, are Inventorie, carry a
        /// non-empty NumeroPatrimoine1, and whose article model exists, has fAffecter set, is not
        /// archived and has one of the three NatureArticle values below. The ids are read into a
        /// list before Initialize(true) runs, so the caller gets data, not a deferred query.
        /// </summary>
        public IEnumerable<int> GetPatrimoineArticleIds(DateTime? upsizeTs = default(DateTime?))
        {
            Context.Initialize(false);
            var dataIds = Queries(upsizeTs).Include(x => x.Article).Include(x => x.Article.ArticleModele)
                                           .AsNoTracking()
                                           .Where(part => !part.Archivage
                                                          && !part.Desinvesti
                                                          && part.Inventorie
                                                          && !string.IsNullOrEmpty(part.NumeroPatrimoine1)
                                                          && part.Article != null
                                                          && part.Article.ArticleModele != null
                                                          && part.Article.ArticleModele.fAffecter
                                                          && !part.Article.ArticleModele.Archivage
                                                          && (part.Article.ArticleModele.NatureArticle == ENatureArticle.MOBILIER_ADMINISTRATIF 
                                                              || part.Article.ArticleModele.NatureArticle == ENatureArticle.MOYEN_DE_SECOURS
                                                              || part.Article.ArticleModele.NatureArticle == ENatureArticle.MOBILIER_SPECIAL))
                                           .Select(x => x.Id).ToList();
            Context.Initialize(true);
            return dataIds;
        }

        /// <summary>
        /// Projects eligible items into PatrimoineArticleCB objects; the eligibility test repeats
        /// GetPatrimoineArticleIds apart from its explicit null checks on Article and
        /// ArticleModele. A null or empty Ids applies no id filter, so every eligible item is
        /// returned; with Ids {3, 7} only those two come back, and only if they are eligible. The
        /// result is an in-memory list wrapped as a queryable, so later LINQ on it runs in memory.
        /// </summary>
        public IQueryable<PatrimoineArticleCB> GetPatrimoineArticleByIds(IEnumerable<int> Ids, DateTime? upsizeTs = default)
        {
            Context.Initialize(false);

            List<PatrimoineArticleCB> lstData = new List<PatrimoineArticleCB>();

            // Eager-loads the article model, the store, and the assignments with their
            // PatrimoinePere, Tiers and Agent, which the filter and the label below read.
            var lstExistingPatrimoine = Queries(upsizeTs).Include(x => x.Article).Include(x => x.Article.ArticleModele)
                                                         .Include(x => x.ArticleMagasin).Include(x => x.ArticleMagasin.Magasin)
                                                         .Include(x => x.Affectations.Select(a => a.PatrimoinePere))
                                                         .Include(x => x.Affectations.Select(a => a.Tiers))
                                                         .Include(x => x.Affectations.Select(a => a.Agent))
                                                         .AsNoTracking()
                                                         .Where(part => !part.Archivage
                                                                        && !part.Desinvesti
                                                                        && part.Inventorie
                                                                        && !string.IsNullOrEmpty(part.NumeroPatrimoine1)
                                                                        && part.Article.ArticleModele.fAffecter
                                                                        && !part.Article.ArticleModele.Archivage
                                                                        && (part.Article.ArticleModele.NatureArticle == ENatureArticle.MOBILIER_ADMINISTRATIF 
                                                                            || part.Article.ArticleModele.NatureArticle == ENatureArticle.MOYEN_DE_SECOURS
                                                                            || part.Article.ArticleModele.NatureArticle == ENatureArticle.MOBILIER_SPECIAL));

            // Ids is enumerated by Count() here and again when the Contains filter is translated
            // into the query.
            if (Ids != null && Ids.Count() > 0)
            {
                lstExistingPatrimoine = lstExistingPatrimoine.Where(part => Ids.Contains(part.Id));
            }

            // Enumerating the query runs it against the database; each row becomes one
            // PatrimoineArticleCB that copies only the ids, the state and the two numbers, plus
            // the label.
            foreach (var data in lstExistingPatrimoine)
            {
                PatrimoineArticleCB itemData = new PatrimoineArticleCB();
                itemData.Id = data.Id;
                itemData.ArticleId = data.ArticleId;
                itemData.EtatPatrimoineId = data.EtatPatrimoineId;
                itemData.NumeroPatrimoine1 = data.NumeroPatrimoine1;
                itemData.NumeroPatrimoine2 = data.NumeroPatrimoine2;
                // Label rule: an unassigned item shows "Magasin: " plus its store's Libelle when
                // it has a store, else empty; an assigned item uses its current assignment,
                // preferring a parent item ("Equipement: " plus LibelleComplet), then an agent
                // ("Agent: " Prenom Nom, plus " / Service: " and the Tiers Nom when a Tiers is
                // set), then a Tiers alone ("Service: " Nom), else empty. For example Prenom P,
                // Nom N and Tiers S give "Agent: P N / Service: S". The text is cut to 100
                // characters.
                itemData.LibelleAffectationCourante = Truncate((!data.Affecte ? (data.ArticleMagasinId.HasValue && data.ArticleMagasin != null ? "Magasin: " + data.ArticleMagasin.Magasin.Libelle : "") :
                                                                                (data.AffectationCourante != null ? data.AffectationCourante.PatrimoinePereId.HasValue ? "Equipement: " + data.AffectationCourante.PatrimoinePere.LibelleComplet :
                                                                                                                                 (data.AffectationCourante.AgentId.HasValue ? "Agent: " + data.AffectationCourante.Agent.Prenom + " " + data.AffectationCourante.Agent.Nom +
                                                                                                                                                                              (data.AffectationCourante.Tiers != null ? " / Service: " + data.AffectationCourante.Tiers.Nom  : "") :
                                                                                                                                                                (data.AffectationCourante.TiersId.HasValue ? "Service: " + data.AffectationCourante.Tiers.Nom : "")) :
                                                                                                                  "")), 100);
                lstData.Add(itemData);
            }
            // Initialize(true) runs only after the loop, once every row has been read and copied.
            Context.Initialize(true);
            return lstData.AsQueryable();
        }

        /// <summary>
        /// Returns null or empty input unchanged and otherwise keeps at most maxLength characters:
        /// a 130-character label becomes its first 100, a 100-character one is kept whole.
        /// </summary>
        private string Truncate(string value, int maxLength)
        {
            if (string.IsNullOrEmpty(value)) return value;
            return value.Length <= maxLength ? value : value.Substring(0, maxLength);
        }

        /// <summary>
        /// Builds the same label as GetPatrimoineArticleByIds for one item, but reads Set()
        /// directly, so neither the upsizeTs-based Queries nor the eligibility filter applies, the
        /// text is not truncated, and Initialize is not called.
        /// </summary>
        public string GetAffectationCourante(int patrimoineId)
        {
            var existingPatrimoine = Set()
                                           .Include(x => x.ArticleMagasin)
                                           .Include(x => x.ArticleMagasin.Magasin)
                                           .Include(x => x.Affectations.Select(a => a.PatrimoinePere))
                                           .Include(x => x.Affectations.Select(a => a.Tiers))
                                           .Include(x => x.Affectations.Select(a => a.Agent))
                                           .AsNoTracking()
                                           .FirstOrDefault(x => x.Id == patrimoineId);
            // An unknown id yields null, distinct from the empty string returned for an item with
            // no store or assignment.
            if (existingPatrimoine == null) return null;
            return !existingPatrimoine.Affecte 
                       ? 
                       (existingPatrimoine.ArticleMagasinId.HasValue && existingPatrimoine.ArticleMagasin != null ? "Magasin: " + existingPatrimoine.ArticleMagasin.Magasin.Libelle : "") 
                       :
                       (existingPatrimoine.AffectationCourante != null
                                ? existingPatrimoine.AffectationCourante.PatrimoinePereId.HasValue ? "Equipement: " + existingPatrimoine.AffectationCourante.PatrimoinePere.LibelleComplet
                                                                                                   : (existingPatrimoine.AffectationCourante.AgentId.HasValue
                                                                                                          ? "Agent: " + existingPatrimoine.AffectationCourante.Agent.Prenom + " " + existingPatrimoine.AffectationCourante.Agent.Nom +
                                                                                                                  (existingPatrimoine.AffectationCourante.Tiers != null ? " / Service: " + existingPatrimoine.AffectationCourante.Tiers.Nom : "")

                                                                                                          : (existingPatrimoine.AffectationCourante.TiersId.HasValue 
                                                                                                                  ? "Service: " + existingPatrimoine.AffectationCourante.Tiers.Nom 
                                                                                                                  : ""))
                                : "");
        }
        /// <summary>
        /// Maps each inventoried item whose runtime type is Habillement, Outillage or Materiel to
        /// its label, with no archive, NumeroPatrimoine1 or NatureArticle test and no truncation,
        /// unlike GetPatrimoineArticleByIds.
        /// </summary>
        public Dictionary<int, string> GetLibellesAffectationsCourantes()
        {
            Context.Initialize(false);

            Dictionary<int, string> lstData = new Dictionary<int, string>();

            // Only builds the query with its includes; nothing is read until the ToList in the
            // loop header.
            var existingPatrimoine = Set()
                                               .Include(x => x.ArticleMagasin)
                                               .Include(x => x.ArticleMagasin.Magasin)
                                               .Include(x => x.Affectations.Select(a => a.PatrimoinePere))
                                               .Include(x => x.Affectations.Select(a => a.Tiers))
                                               .Include(x => x.Affectations.Select(a => a.Agent));

            // The is tests become a type filter in the query; ToList loads every match before the
            // loop, so the labels are built in memory.
            foreach (var data in existingPatrimoine.AsNoTracking().Where(x => x.Inventorie &&
                                                                              (x is Habillement
                                                                               || x is Outillage
                                                                               || x is Materiel))
                                                        .Select(parts => parts).ToList())
            {
                // Same label rule as in GetPatrimoineArticleByIds; to keep the three labels
                // identical, a change must go into every copy.
                var itemData = !data.Affecte ? (data.ArticleMagasinId.HasValue && data.ArticleMagasin != null ? "Magasin: " + data.ArticleMagasin.Magasin.Libelle : "") :
                                                                                (data.AffectationCourante != null ? data.AffectationCourante.PatrimoinePereId.HasValue ? "Equipement: " + data.AffectationCourante.PatrimoinePere.LibelleComplet :
                                                                                                                                 (data.AffectationCourante.AgentId.HasValue ? "Agent: " + data.AffectationCourante.Agent.Prenom + " " + data.AffectationCourante.Agent.Nom +
                                                                                                                                                                              (data.AffectationCourante.Tiers != null ? " / Service: " + data.AffectationCourante.Tiers.Nom : "") :
                                                                                                                                                                (data.AffectationCourante.TiersId.HasValue ? "Service: " + data.AffectationCourante.Tiers.Nom : "")) :
                                                                                                                  "");

                // Dictionary.Add throws if the same Id comes back twice.
                lstData.Add(data.Id, itemData);
            }

            Context.Initialize(true);

            return lstData;
        }
    }
}
