/*
 * Reads control models (ModeleControle) and their points to check from the data context. It can
 * filter models by label, keep only the models referenced by controls on active inventoried
 * articles, project models and points into flat DTOs, or load one model by id. Each read starts
 * from the Queries or Set methods of the Service<ModeleControle> base. The article and control
 * services injected by the constructor are used only to build the inventory filter. Every method
 * returns untracked results, and most of them change the context's Initialize or
 * AutoDetectChangesEnabled setting around their work.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Linq;
using Dalrozo.Data.DTOs;
using System.Data.SqlClient;
using Dalrozo.Data.Services.HOM;

// ReSharper disable Mvc.ViewNotResolved

namespace Dalrozo.Data.Services.Interventions
{
    public class ModelesControleService : Service<ModeleControle>, IModelesControleService
    {
        public ModelesControleService(
            IDbContext dbContext,
            IPatrimoineArticleService patrimoineArticlesService,
            IControlesService controlesService) : base(dbContext)
        {
            PatrimoineArticlesService = patrimoineArticlesService;
            ControlesService = controlesService;
        }

        private IPatrimoineArticleService PatrimoineArticlesService
        {
            get;
            set;
        }

        private IControlesService ControlesService
        {
            get;
            set;
        }

        /// <summary>
        /// Matches case-insensitively by upper-casing both sides, so "pomp" becomes "POMP" and
        /// matches a label "Contrôle pompe". A null or empty libelle leaves the query unfiltered.
        /// Records with an empty label are excluded only when a filter is given.
        /// </summary>
        public IQueryable<ModeleControle> GetByLibelle(string libelle)
        {
            Context.AutoDetectChangesEnabled = false;

            var query = this.Queries();

            if (!string.IsNullOrEmpty(libelle))
            {
                query = query.Where(na => !string.IsNullOrEmpty(na.Libelle) && na.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }

            Context.AutoDetectChangesEnabled = true;

            return query.AsNoTracking();
        }

        /// <summary>
        /// Chains three deferred queries: the ids of articles that are inventoried and neither
        /// archived nor divested, then the distinct model ids of controls on those articles, then
        /// the models with those ids. Because Contains is applied to the inner queries, they are
        /// composed into the returned query and nothing runs until it is enumerated. upsizeTs is
        /// passed unchanged to the base Queries overload.
        /// </summary>
        public IQueryable<ModeleControle> GetModelesControleForArticlesInventories(DateTime? upsizeTs = null)
        {
            var partIds = PatrimoineArticlesService.Queries().AsNoTracking()
                                                   .Where(part => !part.Archivage
                                                               && !part.Desinvesti
                                                               && part.Inventorie)
                                                   .Select(part => part.Id);

            var mcIds = ControlesService.Queries().AsNoTracking()
                                        .Where(c => partIds.Contains(c.PatrimoineId))
                                        .Select(c => c.ModeleControleId)
                                        .Distinct();

            return Queries(upsizeTs).AsNoTracking().Where(mc => mcIds.Contains(mc.Id));
        }

        /// <summary>
        /// Copies only the listed scalar columns into ModeleControleMobile, so the projected
        /// objects carry no navigation properties.
        /// </summary>
        public IQueryable<ModeleControleMobile> GetModeleControlesForDalrozoDb()
        {
            Context.Initialize(false);

            IQueryable<ModeleControle> ModelesControle = this.Set<ModeleControle>().AsNoTracking();

            return from MCS in ModelesControle
                   select new ModeleControleMobile
                   {
                       Id = MCS.Id,
                       TimeStamp = MCS.TimeStamp,
                       Libelle = MCS.Libelle,
                       CategorieEtatsId = MCS.CategorieEtatsId,
                       TypeControle = MCS.TypeControle,
                       MasqueTypePatrimoine = MCS.MasqueTypePatrimoine,
                       MasqueTypeBon = MCS.MasqueTypeBon,
                       NatureActiviteId = MCS.NatureActiviteId,
                       NbOccurrenceMaxi = MCS.NbOccurrenceMaxi,
                       EtatControleDefautId = MCS.EtatControleDefautId
                   };
        }

        public IQueryable<PointAVerifierDTO> GetPointsAVerifierForDalrozoDb()
        {
            Context.Initialize(false);

            IQueryable<PointAVerifier> PointsAVerifier = this.Set<PointAVerifier>().AsNoTracking();

            return from PAVS in PointsAVerifier
                   select new PointAVerifierDTO
                   {
                       Id = PAVS.Id,
                       TimeStamp = PAVS.TimeStamp,
                       Libelle = PAVS.Libelle,
                       ModeleControleId = PAVS.ModeleControleId,
                       CategorieEtatsId = PAVS.CategorieEtatsId,
                       EtatControleDefautId = PAVS.EtatControleDefautId
                   };
        }

        /// <summary>
        /// Returns null when no model has this id, and sets Initialize back to true before
        /// returning.
        /// </summary>
        public ModeleControle GetByIdAsNoTracking(int id)
        {
            Context.Initialize(false);

            ModeleControle mdcon = this.Queries().AsNoTracking().FirstOrDefault(mc => mc.Id == id);

            Context.Initialize(true);

            return mdcon;
        }

    }
}
