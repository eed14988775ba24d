/*
 * Supplies the asset grids and the user-rights filtering of assets. The grid readers load assets,
 * equipment or article assets with their affectations and related data, as sequences, lists or
 * tasks, and EF6 runs their queries on the IDbContext the caller passes. The filters decide per
 * asset, from its Autorise and Affiche flags and from the user's community, type and nature
 * assignments, whether the asset itself, one or more of its ancestors from PatrimoineParents, or a
 * placeholder from CreePatrimoineGenerique stands for it. The remaining readers list an
 * equipment's displayed characteristic values and notation notes, and fetch or filter
 * affectations. GetPafById, GetPafByIdCurrentDate and PatrimoineParents read through the service's
 * own context instead of a passed one.
 */
#region Imports

using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Ressources.Extendeds;
using Dalrozo.Data.Services.Ressources;
using Dalrozo.Utils;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.SqlClient;
using System.Globalization;
using System.Linq;
using System.Threading.Tasks;

#endregion

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        #region Public Methods

        /// <summary>
        /// Builds one row per pairing of a non-archived asset of the requested types with one of
        /// its affectations that names a third party or an agent; an asset with no such affectation
        /// still gives one row. The three queries run before the method returns, while the rows
        /// themselves are created each time the result is enumerated.
        /// </summary>
        public IEnumerable<PatrimoineProxy> GetProxiesGrilleReferentiel(IDbContext context, int[] typePatrimoines)
        {
            // A null or empty array is refused with a plain Exception before anything is read, so
            // the type filter below always receives at least one type; an array [1, 4] is or-ed
            // into the single flag value 5.
            if (typePatrimoines == null || typePatrimoines.Length == 0) throw new Exception("Le type de patrimoine est obligatoire");
            // Only built here, not run: it is executed twice below, once for the ids and once for
            // the rows. AsNoTracking leaves the loaded assets detached from the context, and
            // Include brings each asset's attachments in the same query.
            IQueryable<Models.Patrimoine.Patrimoine> queryablePatrimoines = context.Set<Models.Patrimoine.Patrimoine>()
                                                                                .AsNoTracking()
                                                                                .Include(p => p.PiecesJointes)
                                                                                .OrderBy(p => p.NumeroPatrimoine1)
                                                                                .Where(p => !p.Archivage);

            // TypePatrimoine is not a column: the types, single-bit flags, are combined and matched
            // through the entity classes.
            if (typePatrimoines != null && typePatrimoines.Length > 0) queryablePatrimoines = queryablePatrimoines.Where(TypePatrimoineFilter<Models.Patrimoine.Patrimoine>((TypePatrimoine)typePatrimoines.Aggregate(0, (types, type) => types | type)));

            // The ids are materialised into a list so that Contains in the next query is
            // translated by EF6 into an IN list; for assets 4 and 9 the affectation query asks for
            // PatrimoineId IN (4, 9).
            List<int> patrimoineIds = queryablePatrimoines.Select(p => p.Id).ToList();

            // Only affectations that name a person, a third party or an agent, are kept. Other
            // affectations behave as if the asset had none.
            IEnumerable<PatrimoineAffectation> affectations = context.Set<PatrimoineAffectation>().AsNoTracking()
                                                                     .Where(paf => (paf.TiersId != null || paf.AgentId != null) &&
                                                                                   patrimoineIds.Contains(paf.PatrimoineId))
                                                                     .ToList();

            // A group join followed by DefaultIfEmpty is a left outer join done in memory.
            // Example: asset 4 with two kept affectations gives two rows, one per affectation,
            // while asset 9 with none gives one row whose paf is null.
            return from pa in queryablePatrimoines.ToList()
                   join paf in affectations on pa.Id equals paf.PatrimoineId into pafs
                   from paf in pafs.DefaultIfEmpty()
                   select new PatrimoineDalrozoDb
                   {
                       // Identity, flags, numbers and labels come from the asset; parent, quantity
                       // and third party come from the affectation, so on a row without one they
                       // are null, 0 and null.
                       Id                 = pa.Id,
                       Affiche            = pa.Affiche,
                       Autorise           = pa.Autorise,
                       CodeAnalytique     = pa.CodeAnalytique,
                       CompleteText       = pa.CompleteText,
                       NumeroPatrimoine1  = pa.NumeroPatrimoine1,
                       NumeroPatrimoine2  = pa.NumeroPatrimoine2,
                       NumeroPatrimoine3  = pa.NumeroPatrimoine3,
                       PatrimoinePereId   = paf?.PatrimoinePereId,
                       Quantite           = paf?.Quantite ?? 0,
                       Text               = pa.Text,
                       Libelle            = pa.Libelle,
                       TimeStamp          = pa.TimeStamp,
                       TypePatrimoine     = (int)pa.TypePatrimoine,
                       NaturePatrimoineId = pa.NaturePatrimoineId,
                       EtatPatrimoineId   = pa.EtatPatrimoineId,
                       PiecesJointes      = pa.PiecesJointes,
                       TiersId            = paf?.TiersId
                   };
        }

        /// <summary>
        /// Runs the shared equipment query at once with ToList; the criteria are described on
        /// GetProxiesGrilleReferentielEquipementQueryable.
        /// </summary>
        public IEnumerable<EquipementProxy> GetProxiesGrilleReferentielEquipement(IDbContext context, int? equipementParentId, string numeroPatrimoine1Pere, string numeroPatrimoine2Pere, string codeSIGPere, int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, string libelleComplet)
        {
            return GetProxiesGrilleReferentielEquipementQueryable(context, equipementParentId, numeroPatrimoine1Pere, numeroPatrimoine2Pere, codeSIGPere, caracteristiqueId1, valeurCaracteristique1, caracteristiqueId2, valeurCaracteristique2, libelleComplet).ToList();
        }

        /// <summary>
        /// Runs the same query with EF6's ToListAsync on the caller's context; EF6 does not support
        /// two operations at once on one context, so that context should not be used again until
        /// the task completes.
        /// </summary>
        public Task<List<EquipementProxy>> GetProxiesGrilleReferentielEquipementAsync(IDbContext context, int? equipementParentId, string numeroPatrimoine1Pere, string numeroPatrimoine2Pere, string codeSIGPere, int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, string libelleComplet)
        {
            return GetProxiesGrilleReferentielEquipementQueryable(context, equipementParentId, numeroPatrimoine1Pere, numeroPatrimoine2Pere, codeSIGPere, caracteristiqueId1, valeurCaracteristique1, caracteristiqueId2, valeurCaracteristique2, libelleComplet).ToListAsync();
        }

        /// <summary>
        /// Returns the equipment behind the given asset ids, one entry per affectation of that
        /// asset, in the order the affectations were loaded, with each equipment's affectations,
        /// their parents and its characteristic values with their characteristics and list entries.
        /// An id whose asset is not equipment, or that has no affectation, gives nothing.
        /// </summary>
        public IEnumerable<EquipementProxy> GetProxiesGrilleSaisieEquipement(IDbContext context, DateTime currentDate, int[] patIds)
        {
            // These queries are tracked, so the entities returned stay attached to the caller's
            // context; both run before the method returns, and only the final join is deferred.
            IEnumerable<PatrimoineAffectation> affectations = context.Set<PatrimoineAffectation>()
            .Where(paf => patIds.Contains(paf.PatrimoineId))
            .Include(paf => paf.Patrimoine).ToList();

            // A deferred projection over the loaded list; an asset with three affectations puts
            // its id three times in the IN list, which does not change the rows read.
            IEnumerable<int> patIds2 = affectations.Select(paf => paf.PatrimoineId);

            // The Select calls inside Include load the nested levels: each affectation's parent,
            // and each characteristic value with its characteristic and its list entry.
            List<PatrimoineEquipement> result = context.Set<PatrimoineEquipement>()
                .Where(p => patIds2.Contains(p.Id))
                .Include(res => res.Affectations)
                .Include(res => res.Affectations.Select(paf => paf.PatrimoinePere))
                .Include(res => res.Caracteristiques.Select(EquipementValeurCaracteristique => EquipementValeurCaracteristique.Caracteristique))
                // Notes are characteristic values; the list entry chosen gives their state.
                .Include(res => res.Caracteristiques.Select(noteCarac => noteCarac.CaracteristiqueListe)).ToList();

            // Joining from the affectation ids keeps their order and repeats: an equipment with
            // two affectations is returned twice. The join runs each time the result is
            // enumerated, over the lists already loaded.
            return from patId in affectations.Select(paf => paf.PatrimoineId)
                   join res in result on patId equals res.Id
                   select res;
        }

        /// <summary>
        /// Same rows as GetProxiesGrilleSaisieEquipement, but only the equipment query runs
        /// asynchronously; the affectations are read synchronously before the task is created.
        /// </summary>
        public Task<List<EquipementProxy>> GetProxiesGrilleSaisieEquipementProxyAsync(IDbContext context, DateTime currentDateTime, int[] patIds)
        {
            IEnumerable<PatrimoineAffectation> affectations = context.Set<PatrimoineAffectation>()
                                                                     .Where(paf => patIds.Contains(paf.PatrimoineId))
                                                                     .Include(paf => paf.Patrimoine)
                                                                     .ToList();

            IEnumerable<int> patIds2 = affectations.Select(paf => paf.PatrimoineId);

            Task<List<PatrimoineEquipement>> result = context.Set<PatrimoineEquipement>()
                                                             .Where(p => patIds2.Contains(p.Id))
                                                             .Include(res => res.Affectations)
                                                             .Include(res => res.Affectations.Select(paf => paf.PatrimoinePere))
                                                             .Include(res => res.Caracteristiques.Select(EquipementValeurCaracteristique => EquipementValeurCaracteristique.Caracteristique))
                                                             .Include(res => res.Caracteristiques.Select(noteCarac => noteCarac.CaracteristiqueListe))
                                                             .ToListAsync();

            // The continuation joins once the query has finished; if the query fails, reading
            // pas.Result throws an AggregateException inside it, so the returned task faults with
            // the original error wrapped one level deeper. ToList<EquipementProxy> returns each
            // equipment as its EquipementProxy.
            return result.ContinueWith(pas => (from patId in affectations.Select(paf => paf.PatrimoineId)
                                               join res in pas.Result on patId equals res.Id
                                               select res).ToList<EquipementProxy>());
        }

        /// <summary>
        /// Returns the article assets behind the given ids, each once, in the order of the article
        /// query, with affectations, parents, item and store line. Being an iterator, nothing is
        /// read until the result is first enumerated, and enumerating it again reads both queries
        /// again.
        /// </summary>
        public IEnumerable<PatrimoineProxy> GetProxiesGrilleSaisieHOM(IDbContext context, DateTime currentDate, int[] phIds)
        {
            // The affectations serve only to collect ids; an id with no affectation gives no
            // article.
            IEnumerable<PatrimoineAffectation> affectations = context.Set<PatrimoineAffectation>()
                                                                     .Where(paf => phIds.Contains(paf.PatrimoineId))
                                                                     .Include(paf => paf.Patrimoine)
                                                                     .ToList();

            IEnumerable<int> patIds2 = affectations.Select(paf => paf.PatrimoineId);

            // Tracked, like the affectation query, so the returned articles stay attached to the
            // caller's context.
            List<PatrimoineArticle> result = context.Set<PatrimoineArticle>()
                                                    .Where(p => patIds2.Contains(p.Id))
                                                    .Include(res => res.Affectations)
                                                    .Include(res => res.Affectations.Select(paf => paf.PatrimoinePere))
                                                    // An article asset is described by its store item and store line.
                                                    .Include(res => res.Article)
                                                    .Include(res => res.ArticleMagasin).ToList();

            // Each loaded article is yielded as it stands, as a PatrimoineProxy.
            foreach (PatrimoineArticle res in result) yield return res;
        }

        /// <summary>
        /// Unlike GetProxiesGrilleSaisieHOM, the affectations are read at call time, synchronously,
        /// and only the article query runs in the returned task.
        /// </summary>
        public Task<List<PatrimoineProxy>> GetProxiesGrilleSaisieHOMProxyAsync(IDbContext context, DateTime currentDateTime, int[] phIds)
        {
            IEnumerable<PatrimoineAffectation> affectations = context.Set<PatrimoineAffectation>()
                                                                     .Where(paf => phIds.Contains(paf.PatrimoineId))
                                                                     .Include(paf => paf.Patrimoine).ToList();

            IEnumerable<int> patIds2 = affectations.Select(paf => paf.PatrimoineId);

            Task<List<PatrimoineArticle>> result = context.Set<PatrimoineArticle>()
                                                          .Where(p => patIds2.Contains(p.Id))
                                                          .Include(res => res.Affectations)
                                                          .Include(res => res.Affectations.Select(paf => paf.PatrimoinePere))
                                                          .Include(res => res.Article)
                                                          .Include(res => res.ArticleMagasin)
                                                          .ToListAsync();

            // Each article becomes an element of a List<PatrimoineProxy>; a failed query surfaces
            // as a faulted task with the error wrapped, as in
            // GetProxiesGrilleSaisieEquipementProxyAsync.
            return result.ContinueWith(pat => pat.Result.Select(res => res).ToList<PatrimoineProxy>());
        }

        /// <summary>
        /// Returns the asset itself when it is Autorise; otherwise climbs the current affectations'
        /// parents while the affectation's Niveau is above 1, a parent id is set and the asset
        /// reached is not Autorise. The result is the first Autorise ancestor or, failing that, the
        /// highest asset reached. Example: A (Niveau 3) to B (Niveau 2) to C (Niveau 1), none
        /// Autorise, gives C. pa must not be null.
        /// </summary>
        public Models.Patrimoine.Patrimoine FilterMinimalEquipement(Models.Patrimoine.Patrimoine pa)
        {
            bool autorise = pa.Autorise;
            if (!autorise)
            {
                // Niveau 1 ends the climb even when that asset is not Autorise, so the result can
                // be an asset that is not Autorise.
                Models.Patrimoine.Patrimoine pap = pa;
                while (pap.AffectationCourante != null && pap.AffectationCourante.Niveau > 1 && pap.AffectationCourante.PatrimoinePereId != null && !pap.Autorise) pap = pap.AffectationCourante.PatrimoinePere;
                return pap;
            }

            return pa;
        }

        /// <summary>
        /// Maps each asset through the climb above and keeps one entry per Id, in order of first
        /// appearance; example: A and B that both climb to C give the single entry C.
        /// </summary>
        public List<Models.Patrimoine.Patrimoine> FilterMinimalEquipement(IEnumerable<Models.Patrimoine.Patrimoine> patrimoines)
        {
            List<Models.Patrimoine.Patrimoine> filtres = new List<Models.Patrimoine.Patrimoine>();
            foreach (Models.Patrimoine.Patrimoine patrimoine in patrimoines)
            {
                Models.Patrimoine.Patrimoine filtre = this.FilterMinimalEquipement(patrimoine);
                // Duplicates are detected by Id, not by reference, so two loaded copies of one
                // asset still count once; the ids of the list are scanned again for each input.
                if (filtre != null && !filtres.Select(x => x.Id).Contains(filtre.Id)) filtres.Add(filtre);
            }

            return filtres;
        }

        /// <summary>
        /// Keeps the assets FilterPatrimoineUser accepts, in input order, one per Id; null entries
        /// in the input are dropped, since the single-asset filter gives null for them.
        /// </summary>
        public List<Models.Patrimoine.Patrimoine> FilterPatrimoineUser(IEnumerable<Models.Patrimoine.Patrimoine> patrimoines)
        {
            List<Models.Patrimoine.Patrimoine> filtres = new List<Models.Patrimoine.Patrimoine>();
            foreach (Models.Patrimoine.Patrimoine patrimoine in patrimoines)
            {
                Models.Patrimoine.Patrimoine filtre = this.FilterPatrimoineUser(patrimoine);
                if (filtre != null && !filtres.Select(x => x.Id).Contains(filtre.Id)) filtres.Add(filtre);
            }

            return filtres;
        }

        /// <summary>
        /// Keeps the asset when the user's rights, already applied to its flags (SetAutorise), let
        /// the user edit or see it; gives null otherwise, and for a null asset.
        /// </summary>
        public Models.Patrimoine.Patrimoine FilterPatrimoineUser(Models.Patrimoine.Patrimoine pa)
        {
            return pa != null && (pa.Autorise || pa.Affiche) ? pa : null;
        }

        /// <summary>
        /// Keeps the asset when it is Autorise and the user's community, type and nature
        /// assignments allow it at its community; otherwise climbs as FilterMinimalEquipement does.
        /// Every user assignment of the community role is compared with
        /// pa.CollectiviteDAffectation.TiersId.Value, so as soon as the user has one, the asset
        /// must have a community with a tiers id.
        /// </summary>
        public Models.Patrimoine.Patrimoine FilterMinimalPatrimoineUserDateEquipement(Models.Patrimoine.Patrimoine pa, Utilisateur user, DateTime currentDate)
        {
            List<UtilisateurAffectationTiers> ats = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.Collectivite, user.Id).Where(c => c.TiersId == pa.CollectiviteDAffectation.TiersId.Value).ToList();
            // The type rules kept are those of the asset's type. A rule then fits the asset's
            // community when it is SansCollectivite and the asset has no community, or when it is
            // not SansCollectivite and has no CollectiviteId or the asset's community tiers.
            // Example: a rule for tiers 7 fits an asset of tiers 7, not one of tiers 8.
            List<UtilisateurAffectationTypePatrimoine> tps = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine(user.Id).Where(tp => tp.TypePatrimoine == pa.TypePatrimoine).ToList();
            List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites =
                tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine && ((tp.SansCollectivite && pa.CollectiviteDAffectation == null) || (!tp.SansCollectivite && (tp.CollectiviteId == null || tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId)))).ToList();

            // The nature rules follow the same pattern, matched on NaturePatrimoineId instead of
            // the type.
            List<UtilisateurAffectationNaturePatrimoine> nps = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine(user.Id).Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId).ToList();
            List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite =
                nps.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && ((tp.SansCollectivite && pa.CollectiviteDAffectation == null) || (!tp.SansCollectivite && (tp.CollectiviteId == null || tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId)))).ToList();

            // Besides Autorise and at least one community assignment for the asset's community, a
            // type rule and a nature rule that fit the community each satisfy their part of the
            // test.
            bool isAutorise = pa.Autorise && ats.Any() && (tps.All(tp => tp.TypePatrimoine != tp.TypePatrimoine) || tpsAvecCollectivites.Any()) &&
                              (nps.All(tp => tp.NaturePatrimoineId != tp.NaturePatrimoineId) || npsAvecCollectivite.Any());

            if (!isAutorise)
            {
                // The climb tests only each ancestor's Autorise flag; the user's assignments are
                // not checked again on the ancestors.
                Models.Patrimoine.Patrimoine pap = pa;
                while (pap.AffectationCourante != null && pap.AffectationCourante.Niveau > 1 && pap.AffectationCourante.PatrimoinePereId != null && !pap.Autorise) pap = pap.AffectationCourante.PatrimoinePere;
                return pap;
            }

            return pa;
        }

        /// <summary>
        /// Same test and climb as FilterMinimalPatrimoineUserDateEquipement, with Affiche in place
        /// of Autorise in both.
        /// </summary>
        public Models.Patrimoine.Patrimoine FilterMinimalPatrimoineUserDateEquipementVue(Models.Patrimoine.Patrimoine pa, Utilisateur user, DateTime currentDate)
        {
            List<UtilisateurAffectationTiers> ats = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.Collectivite, user.Id).Where(c => c.TiersId == pa.CollectiviteDAffectation.TiersId.Value).ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine(user.Id).Where(tp => tp.TypePatrimoine == pa.TypePatrimoine).ToList();
            List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites =
                tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine && ((tp.SansCollectivite && pa.CollectiviteDAffectation == null) || (!tp.SansCollectivite && (tp.CollectiviteId == null || tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId)))).ToList();

            List<UtilisateurAffectationNaturePatrimoine> nps = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine(user.Id).Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId).ToList();
            List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite =
                nps.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && ((tp.SansCollectivite && pa.CollectiviteDAffectation == null) || (!tp.SansCollectivite && (tp.CollectiviteId == null || tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId)))).ToList();

            bool isAutorise = pa.Affiche && ats.Any() && (tps.All(tp => tp.TypePatrimoine != tp.TypePatrimoine) || tpsAvecCollectivites.Any()) &&
                              (nps.All(tp => tp.NaturePatrimoineId != tp.NaturePatrimoineId) || npsAvecCollectivite.Any());

            if (!isAutorise)
            {
                Models.Patrimoine.Patrimoine pap = pa;
                while (pap.AffectationCourante != null && pap.AffectationCourante.Niveau > 1 && pap.AffectationCourante.PatrimoinePereId != null && !pap.Affiche) pap = pap.AffectationCourante.PatrimoinePere;
                return pap;
            }

            return pa;
        }

        /// <summary>
        /// Decided by the asset's two flags only; pa must not be null.
        /// </summary>
        public Models.Patrimoine.Patrimoine FilterMinimalPatrimoineUserDate(Models.Patrimoine.Patrimoine pa, Utilisateur user, DateTime currentDate)
        {
            return pa.Autorise || pa.Affiche ? pa : null;
        }

        /// <summary>
        /// Same decision as FilterMinimalPatrimoineUserDate: Autorise or Affiche keeps the asset.
        /// </summary>
        public Models.Patrimoine.Patrimoine FilterMinimalPatrimoineUserDateForView(Models.Patrimoine.Patrimoine pa, Utilisateur user, DateTime currentDate)
        {
            return pa.Autorise || pa.Affiche ? pa : null;
        }

        /// <summary>
        /// Unlike FilterMinimalPatrimoineUserDateForView, an asset that is Autorise but not Affiche
        /// is dropped here.
        /// </summary>
        public Models.Patrimoine.Patrimoine FilterMinimalPatrimoineUserDateForViewMapping(Models.Patrimoine.Patrimoine pa, Utilisateur user, DateTime currentDate)
        {
            // Only a displayed asset is kept for the map.
            return !pa.Affiche ? null : pa;
        }

        /// <summary>
        /// Yields exactly one id: that of the asset, or of the ancestor the climb of
        /// FilterMinimalEquipement reaches. Being an iterator, the tracked query runs on
        /// enumeration, and First then throws InvalidOperationException when no asset has patrId.
        /// </summary>
        public IEnumerable<int> FilterMinimalPatrimoineEquipement(IDbContext context, int patrId)
        {
            Models.Patrimoine.Patrimoine pa = context.Set<Models.Patrimoine.Patrimoine>().First(p => p.Id == patrId);
            while (!pa.Autorise && pa.AffectationCourante != null && pa.AffectationCourante.Niveau > 1 && pa.AffectationCourante.PatrimoinePereId != null && !pa.Autorise) pa = pa.AffectationCourante.PatrimoinePere;
            yield return pa.Id;
        }


        /// <summary>
        /// Returns the assets a user sees for a type, or through active affectations when tp is 0,
        /// at currentDate. The user's assignments are loaded, the candidate assets are read with
        /// their role entries, affectations and nature, and each asset is then replaced in memory
        /// by itself, by a placeholder, or by its visible ancestors. Being an iterator, all of this
        /// runs only on enumeration, and again on each new enumeration.
        /// </summary>
        public IEnumerable<Models.Patrimoine.Patrimoine> GetForUserDate<T>(IDbContext context, int tp, Utilisateur user, DateTime currentDate)
            where T : Models.Patrimoine.Patrimoine
        {
            // These three lists are read once per enumeration and shared by every asset checked
            // below. An empty community list sends every asset to the placeholder branch.
            List<UtilisateurAffectationTiers> ats = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.Collectivite, user.Id).ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine(user.Id).ToList();
            List<UtilisateurAffectationNaturePatrimoine> cns = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine(user.Id).ToList();

            // Tracking is off; the includes load the role entries tested below, the affectations
            // and the nature.
            IQueryable<Models.Patrimoine.Patrimoine> queryable = context.Set<Models.Patrimoine.Patrimoine>().AsNoTracking()
                                                                        .Include(p => p.BonsRoleTiers)
                                                                        .Include(p => p.Affectations)
                                                                        .Include(pa => pa.NaturePatrimoine);

            // A tp of 0 means no type filter. The assets are then reached through affectations
            // that name a person, a third party or an agent, and are active on currentDate, with
            // both ends inclusive and an open end date when null. An asset with several such
            // affectations is returned several times.
            queryable = tp != 0
                ? queryable.Where(TypePatrimoineFilter<Models.Patrimoine.Patrimoine>((TypePatrimoine)tp))
                : queryable.SelectMany(p => p.Affectations.Where(paf => (paf.TiersId != null || paf.AgentId != null)
                                                                        && paf.DateDebut <= currentDate && (paf.DateFin == null || paf.DateFin >= currentDate))
                                                          .Select(paf => paf.Patrimoine));

            // A role entry must have started on or before today's date part and not have ended
            // before it.
            queryable = queryable.Where(p => p.BonsRoleTiers.Any(eq => eq.DateDeDebut <= currentDate.Date && (eq.DateDeFin == null || currentDate.Date <= eq.DateDeFin)));

            // Materialised here so that the in-memory user rules below can run per asset. The type
            // is known only once loaded, so Undefined types are excluded here.
            List<Models.Patrimoine.Patrimoine> patrimoines = queryable.AsEnumerable().Where(p => p.TypePatrimoine != TypePatrimoine.Undefined).ToList();

            // The branches are tried in order and the first that holds decides: at most one item
            // per asset, except in the ancestor walk, which can yield several. No type rule at all
            // for the asset's type leaves the type unrestricted, so an Autorise asset is returned
            // as it is. An asset that is not Autorise skips every rule branch and goes to the
            // walk.
            foreach (Models.Patrimoine.Patrimoine pa in patrimoines)
            {
                // Example: with community assignments for tiers 7 and 9, an asset of tiers 8
                // becomes a placeholder and an asset of tiers 7 goes on to the rules.
                if (ats.All(c => c.TiersId != pa.CollectiviteDAffectation?.TiersId)) yield return this.CreePatrimoineGenerique(pa);
                else if (pa.Autorise && tps.All(t => t.TypePatrimoine != pa.TypePatrimoine)) yield return pa;
                else if (pa.Autorise && tps.Any() && new Func<bool>(() => {
                             // Here a type rule fits when it is SansCollectivite and the asset has
                             // a community, or when its CollectiviteId equals the asset's
                             // community tiers; a rule that is not SansCollectivite and has a null
                             // CollectiviteId never fits. Example: a rule for tiers 7 fits an
                             // asset of tiers 7.
                             List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites = tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine &&
                                                                                                               (!tp.SansCollectivite ||
                                                                                                                pa.CollectiviteDAffectation != null) &&
                                                                                                               (!tp.SansCollectivite &&
                                                                                                                tp.CollectiviteId != null &&
                                                                                                                pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId || tp.SansCollectivite)).ToList();
                             return tpsAvecCollectivites.Any();
                         })()) yield return pa;
                else if (pa.Autorise && cns.All(t => t.NaturePatrimoineId != pa.NaturePatrimoineId)) yield return pa;
                else if (pa.Autorise && cns.Any() && new Func<bool>(() => {
                             // Reached only when the asset's type has rules and none fits. A
                             // nature with no rules for it then lets the Autorise asset through,
                             // in the branch above; otherwise a nature rule must fit the community
                             // in the same way as the type rules.
                             List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite = cns.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) &&
                                                                                                                ((!tp.SansCollectivite && tp.CollectiviteId != null && tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite)).ToList();

                             return npsAvecCollectivite.Any();
                         })()) yield return pa;
                else
                    foreach (Models.Patrimoine.Patrimoine parent in this.PatrimoineParents(pa))
                    {
                        // The walk over the ancestors, nearest first: a non-Autorise ancestor is
                        // yielded as a placeholder and ends it, a failing rule ends it with
                        // nothing more, and any other ancestor is yielded before the next is read.
                        // Example: parent B, Autorise with no rules, is yielded; then grandparent
                        // C, not Autorise, yields a placeholder of C and the walk stops.
                        if (!parent.Autorise)
                        {
                            yield return this.CreePatrimoineGenerique(parent);
                            // The placeholder is the last item yielded for this asset.
                            break;
                        }

                        // The rules are looked up by the ancestor's type but fitted against the
                        // original asset's community, not the ancestor's.
                        if (tps.Any(t => t.TypePatrimoine == parent.TypePatrimoine))
                        {
                            if (!tps.Any(tp => tp.TypePatrimoine == parent.TypePatrimoine && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) && ((!tp.SansCollectivite && tp.CollectiviteId != null &&
                                                                                                                                                              tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite))) break;
                        }

                        // Same check on the ancestor's nature; either failing ends the walk
                        // without a placeholder.
                        if (cns.Any(t => t.NaturePatrimoineId == parent.NaturePatrimoineId))
                        {
                            if (!cns.Any(cnt => cnt.NaturePatrimoineId == parent.NaturePatrimoineId && (!cnt.SansCollectivite || pa.CollectiviteDAffectation != null) && ((!cnt.SansCollectivite &&
                                                                                                                                                                cnt.CollectiviteId != null &&
                                                                                                                                                                cnt.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == cnt.CollectiviteId) || cnt.SansCollectivite))) break;
                        }

                        // The walk then goes on to this ancestor's own parent, so several
                        // ancestors of one asset can be returned.
                        yield return parent;
                    }
            }
        }

        /// <summary>
        /// Same flow as GetForUserDate, tested on Affiche instead of Autorise, with these
        /// differences: the role entries' third parties are loaded with their affectations, the tp
        /// of 0 path keeps any affectation active on currentDate whatever it names, assets of
        /// Undefined type are not removed, and an ancestor becomes a placeholder only when it is
        /// neither Autorise nor Affiche.
        /// </summary>
        public IEnumerable<Models.Patrimoine.Patrimoine> GetForUserDateForView<T>(IDbContext context, int tp, Utilisateur user, DateTime currentDate)
            where T : Models.Patrimoine.Patrimoine
        {
            // Read once per enumeration and shared across assets, as in GetForUserDate.
            List<UtilisateurAffectationTiers> ats = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.Collectivite, user.Id).ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine(user.Id).ToList();
            List<UtilisateurAffectationNaturePatrimoine> cns = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine(user.Id).ToList();

            IQueryable<Models.Patrimoine.Patrimoine> queryable = context.Set<Models.Patrimoine.Patrimoine>().AsNoTracking()
                                                                        .Include(p => p.BonsRoleTiers)
                                                                        .Include(p => p.BonsRoleTiers.Select(b => b.Tiers.Affectations))
                                                                        .Include(p => p.Affectations)
                                                                        .Include(pa => pa.NaturePatrimoine);

            queryable = tp != 0
                ? queryable.Where(TypePatrimoineFilter<Models.Patrimoine.Patrimoine>((TypePatrimoine)tp))
                : queryable.SelectMany(p => p.Affectations.Where(paf => paf.DateDebut <= currentDate && (paf.DateFin == null || paf.DateFin >= currentDate)).Select(paf => paf.Patrimoine));

            queryable = queryable.Where(p => p.BonsRoleTiers.Any(eq => eq.DateDeDebut <= currentDate.Date && (eq.DateDeFin == null || currentDate.Date <= eq.DateDeFin)));

            // The query runs here; the affectation path may return one asset several times, and
            // each copy is checked and yielded on its own below.
            List<Models.Patrimoine.Patrimoine> patrimoines = queryable.ToList();

            foreach (Models.Patrimoine.Patrimoine pa in patrimoines)
            {
                // An asset outside the user's communities is returned as a placeholder even when
                // it is Affiche.
                if (ats.All(c => c.TiersId != pa.CollectiviteDAffectation?.TiersId)) yield return this.CreePatrimoineGenerique(pa);
                else if (pa.Affiche && tps.All(t => t.TypePatrimoine != pa.TypePatrimoine)) yield return pa;
                else if (pa.Affiche && tps.Any() && new Func<bool>(() => {
                             List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites = tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine &&
                                                                                                               (!tp.SansCollectivite ||
                                                                                                                pa.CollectiviteDAffectation != null) &&
                                                                                                               (!tp.SansCollectivite &&
                                                                                                                tp.CollectiviteId != null &&
                                                                                                                pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId || tp.SansCollectivite)).ToList();
                             return tpsAvecCollectivites.Any();
                         })()) yield return pa;
                else if (pa.Affiche && cns.All(t => t.NaturePatrimoineId != pa.NaturePatrimoineId)) yield return pa;
                else if (pa.Affiche && cns.Any() && new Func<bool>(() => {
                             List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite = cns.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) &&
                                                                                                                ((!tp.SansCollectivite && tp.CollectiviteId != null && tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite)).ToList();

                             return npsAvecCollectivite.Any();
                         })()) yield return pa;
                else
                    foreach (Models.Patrimoine.Patrimoine parent in this.PatrimoineParents(pa))
                    {
                        // Either flag keeps the ancestor in the walk; only one that is neither
                        // Autorise nor Affiche becomes a placeholder.
                        if (!parent.Autorise && !parent.Affiche)
                        {
                            yield return this.CreePatrimoineGenerique(parent);
                            break;
                        }

                        // As in GetForUserDate, the ancestor's type and nature rules are fitted
                        // against the original asset's community.
                        if (tps.Any(t => t.TypePatrimoine == parent.TypePatrimoine))
                        {
                            if (!tps.Any(tp => tp.TypePatrimoine == parent.TypePatrimoine && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) && ((!tp.SansCollectivite && tp.CollectiviteId != null &&
                                                                                                                                                              tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite))) break;
                        }

                        if (cns.Any(t => t.NaturePatrimoineId == parent.NaturePatrimoineId))
                        {
                            if (!cns.Any(cnt => cnt.NaturePatrimoineId == parent.NaturePatrimoineId && (!cnt.SansCollectivite || pa.CollectiviteDAffectation != null) && ((!cnt.SansCollectivite &&
                                                                                                                                                                cnt.CollectiviteId != null &&
                                                                                                                                                                cnt.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == cnt.CollectiviteId) || cnt.SansCollectivite))) break;
                        }

                        yield return parent;
                    }
            }
        }

        /// <summary>
        /// Same flow as GetForUserDateForView, narrowed in the query to assets having a role entry
        /// whose third party has an affectation, active at currentDate, under one of the user's
        /// communities, and narrowed in memory to Affiche assets.
        /// </summary>
        public IEnumerable<Models.Patrimoine.Patrimoine> GetForUserDateForViewMapping<T>(IDbContext context, int tp, Utilisateur user, DateTime currentDate)
            where T : Models.Patrimoine.Patrimoine
        {
            List<UtilisateurAffectationTiers> ats = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.Collectivite, user.Id).ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine(user.Id).ToList();
            List<UtilisateurAffectationNaturePatrimoine> cns = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine(user.Id).ToList();

            IQueryable<Models.Patrimoine.Patrimoine> queryable = context.Set<Models.Patrimoine.Patrimoine>().AsNoTracking()
                                                                        .Include(p => p.BonsRoleTiers)
                                                                        .Include(p => p.BonsRoleTiers.Select(b => b.Tiers.Affectations))
                                                                        .Include(p => p.Affectations)
                                                                        .Include(pa => pa.NaturePatrimoine);

            queryable = tp != 0
                ? queryable.Where(TypePatrimoineFilter<Models.Patrimoine.Patrimoine>((TypePatrimoine)tp))
                : queryable.SelectMany(p => p.Affectations.Where(paf => paf.DateDebut <= currentDate && (paf.DateFin == null || paf.DateFin >= currentDate)).Select(paf => paf.Patrimoine));

            // The user's communities are passed to the query as a list of ids.
            List<int?> atsIds = ats.Select(c => (int?)c.TiersId).ToList();
            // Two conditions: a role entry active on the date part of currentDate, as elsewhere,
            // and a role entry whose third party's affectation names a user community as
            // TiersPereId and is active at currentDate itself, time included. They need not be the
            // same role entry.
            queryable =
                queryable.Where(p => p.BonsRoleTiers.Any(eq => eq.DateDeDebut <= currentDate.Date && (eq.DateDeFin == null || currentDate.Date <= eq.DateDeFin))
                                     && p.BonsRoleTiers.Any(bon => bon.Tiers.Affectations.Any(aff => atsIds.Contains(aff.TiersPereId) && aff.DateDeDebut <= currentDate
                                                                                                   && (null == aff.DateDeFin || currentDate <= aff.DateDeFin))));

            // Affiche is held in memory only, so the displayed assets are kept once loaded.
            List<Models.Patrimoine.Patrimoine> patrimoines = queryable.AsEnumerable().Where(p => p.Affiche).ToList();

            // Every asset here is Affiche, so the Affiche tests in the asset branches below always
            // hold and only the community and the rules decide.
            foreach (Models.Patrimoine.Patrimoine pa in patrimoines)
            {
                // An asset outside the user's communities still becomes a placeholder here, even
                // though the query kept only assets tied to a user community through a role
                // entry's third party.
                if (ats.All(c => c.TiersId != pa.CollectiviteDAffectation?.TiersId)) yield return this.CreePatrimoineGenerique(pa);
                else if (pa.Affiche && tps.All(t => t.TypePatrimoine != pa.TypePatrimoine)) yield return pa;
                else if (pa.Affiche && tps.Any() && new Func<bool>(() => {
                             List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites = tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine &&
                                                                                                               (!tp.SansCollectivite ||
                                                                                                                pa.CollectiviteDAffectation != null) &&
                                                                                                               (!tp.SansCollectivite &&
                                                                                                                tp.CollectiviteId != null &&
                                                                                                                pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId || tp.SansCollectivite)).ToList();
                             return tpsAvecCollectivites.Any();
                         })()) yield return pa;
                else if (pa.Affiche && cns.All(t => t.NaturePatrimoineId != pa.NaturePatrimoineId)) yield return pa;
                else if (pa.Affiche && cns.Any() && new Func<bool>(() => {
                             List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite =
                                 cns.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) &&
                                                 ((!tp.SansCollectivite && tp.CollectiviteId != null && tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite))
                                     .ToList();

                             return npsAvecCollectivite.Any();
                         })()) yield return pa;
                else
                    foreach (Models.Patrimoine.Patrimoine parent in this.PatrimoineParents(pa))
                    {
                        // A parent that is not displayed is returned as a placeholder and ends the
                        // walk.
                        if (!parent.Affiche)
                        {
                            yield return this.CreePatrimoineGenerique(parent);
                            break;
                        }

                        // Rules for the ancestor's type and nature are fitted against the original
                        // asset's community, as in the other walks.
                        if (tps.Any(t => t.TypePatrimoine == parent.TypePatrimoine))
                        {
                            if (!tps.Any(tp => tp.TypePatrimoine == parent.TypePatrimoine && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) && ((!tp.SansCollectivite && tp.CollectiviteId != null &&
                                                                                                                                                              tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite))) break;
                        }

                        if (cns.Any(t => t.NaturePatrimoineId == parent.NaturePatrimoineId))
                        {
                            if (!cns.Any(cnt => cnt.NaturePatrimoineId == parent.NaturePatrimoineId && (!cnt.SansCollectivite || pa.CollectiviteDAffectation != null) && ((!cnt.SansCollectivite &&
                                                                                                                                                                cnt.CollectiviteId != null &&
                                                                                                                                                                cnt.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == cnt.CollectiviteId) || cnt.SansCollectivite))) break;
                        }

                        yield return parent;
                    }
            }
        }

        /// <summary>
        /// For each Autorise asset whose current affectation has a Niveau above 1 and a parent id,
        /// yields that parent when it exists, is not archived and is Autorise, and otherwise a
        /// placeholder of it. Every asset of the set is loaded first, and each kept asset then
        /// costs one more query, so a parent shared by several children is yielded once per child.
        /// </summary>
        public IEnumerable<Models.Patrimoine.Patrimoine> GetForUser(IDbContext context)
        {
            // Autorise and AffectationCourante are computed in memory, so the assets are loaded
            // before they are filtered.
            foreach (Models.Patrimoine.Patrimoine patrimoine in context.Set<Models.Patrimoine.Patrimoine>()
                                                                       .Include(p => p.Affectations)
                                                                       .AsNoTracking()
                                                                       .ToList()
                                                                       .Where(p =>
                                                                                  p.Autorise && p.AffectationCourante != null &&
                                                                                  p.AffectationCourante.Niveau > 1 &&
                                                                                  p.AffectationCourante.PatrimoinePereId != null))
            {
                // The parent is read by the current parent id, which is an asset id; an archived
                // parent counts as missing.
                int? patrimoinePereId = patrimoine.AffectationCourante.PatrimoinePereId;
                // A parent that is missing or archived is null here, and CreePatrimoineGenerique
                // gives null for null, so such a child yields a null entry.
                Models.Patrimoine.Patrimoine parent = context.Set<Models.Patrimoine.Patrimoine>().Where(p => p.Id == patrimoinePereId && !p.Archivage).AsNoTracking().SingleOrDefault();

                if (parent == null || !parent.Autorise) yield return this.CreePatrimoineGenerique(parent);
                else yield return parent;
            }
        }

        /// <summary>
        /// Follows the same steps and rules as GetForUserDateForView: the same includes, type or
        /// affectation path, role-entry test, Affiche-based branches and ancestor walk.
        /// </summary>
        public IEnumerable<Models.Patrimoine.Patrimoine> GetForUserDateVue<T>(IDbContext context, int tp, Utilisateur user, DateTime currentDate)
            where T : Models.Patrimoine.Patrimoine
        {
            List<UtilisateurAffectationTiers> ats = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.Collectivite, user.Id).ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine(user.Id).ToList();
            List<UtilisateurAffectationNaturePatrimoine> cns = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine(user.Id).ToList();

            IQueryable<Models.Patrimoine.Patrimoine> queryable = context.Set<Models.Patrimoine.Patrimoine>().AsNoTracking()
                                                                        .Include(p => p.BonsRoleTiers)
                                                                        .Include(p => p.BonsRoleTiers.Select(b => b.Tiers.Affectations))
                                                                        .Include(p => p.Affectations)
                                                                        .Include(pa => pa.NaturePatrimoine);

            queryable = tp != 0
                ? queryable.Where(TypePatrimoineFilter<Models.Patrimoine.Patrimoine>((TypePatrimoine)tp))
                : queryable.SelectMany(p => p.Affectations.Where(paf => paf.DateDebut <= currentDate && (paf.DateFin == null || paf.DateFin >= currentDate)).Select(paf => paf.Patrimoine));

            queryable = queryable.Where(p => p.BonsRoleTiers.Any(eq => eq.DateDeDebut <= currentDate.Date && (eq.DateDeFin == null || currentDate.Date <= eq.DateDeFin)));

            List<Models.Patrimoine.Patrimoine> patrimoines = queryable.ToList();

            foreach (Models.Patrimoine.Patrimoine pa in patrimoines)
            {
                if (ats.All(c => c.TiersId != pa.CollectiviteDAffectation?.TiersId)) yield return this.CreePatrimoineGenerique(pa);
                else if (pa.Affiche && tps.All(t => t.TypePatrimoine != pa.TypePatrimoine)) yield return pa;
                else if (pa.Affiche && tps.Any() && new Func<bool>(() => {
                             List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites = tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine &&
                                                                                                               (!tp.SansCollectivite ||
                                                                                                                pa.CollectiviteDAffectation != null) &&
                                                                                                               (!tp.SansCollectivite &&
                                                                                                                tp.CollectiviteId != null &&
                                                                                                                pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId || tp.SansCollectivite)).ToList();
                             return tpsAvecCollectivites.Any();
                         })()) yield return pa;
                else if (pa.Affiche && cns.All(t => t.NaturePatrimoineId != pa.NaturePatrimoineId)) yield return pa;
                else if (pa.Affiche && cns.Any() && new Func<bool>(() => {
                             List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite = cns.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) &&
                                                                                                                ((!tp.SansCollectivite && tp.CollectiviteId != null && tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite)).ToList();

                             return npsAvecCollectivite.Any();
                         })()) yield return pa;
                else
                    foreach (Models.Patrimoine.Patrimoine parent in this.PatrimoineParents(pa))
                    {
                        if (!parent.Autorise && !parent.Affiche)
                        {
                            yield return this.CreePatrimoineGenerique(parent);
                            break;
                        }

                        if (tps.Any(t => t.TypePatrimoine == parent.TypePatrimoine))
                        {
                            if (!tps.Any(tp => tp.TypePatrimoine == parent.TypePatrimoine && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) && ((!tp.SansCollectivite && tp.CollectiviteId != null &&
                                                                                                                                                              tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite))) break;
                        }

                        if (cns.Any(t => t.NaturePatrimoineId == parent.NaturePatrimoineId))
                        {
                            if (!cns.Any(cnt => cnt.NaturePatrimoineId == parent.NaturePatrimoineId && (!cnt.SansCollectivite || pa.CollectiviteDAffectation != null) && ((!cnt.SansCollectivite &&
                                                                                                                                                                cnt.CollectiviteId != null &&
                                                                                                                                                                cnt.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == cnt.CollectiviteId) || cnt.SansCollectivite))) break;
                        }

                        yield return parent;
                    }
            }
        }

        /// <summary>
        /// Yields the equipment's values of the characteristics shown, the active ones, in the
        /// characteristics' display order.
        /// </summary>
        public IEnumerable<PatrimoineCaracteristique> GetIensDisplayed(IDbContext context, int patrimoineId)
        {
            // This query is tracked, so the ValeurTexte set below changes entities held by the
            // context and would be written if that context is saved.
            List<EquipementValeurCaracteristique> evcs = context.Set<EquipementValeurCaracteristique>().Where(e => e.PatrimoineId == patrimoineId && e.Caracteristique.Actif)
                                                                .ToList();

            // Sorted in memory after the load; OrderBy is stable, so values with the same Ordre
            // keep the order the query returned them in. Being an iterator, the query runs on
            // first enumeration.
            foreach (EquipementValeurCaracteristique evc in evcs.OrderBy(evc => evc.Caracteristique.Ordre))
            {
                // Date characteristics get their text set from the date as day/month/year. Dates
                // that are null keep their existing ValeurTexte.
                if (evc.Caracteristique.TypeValeurCaracteristique == Models.Commun.TypeValeurCaracteristique.Date) if (evc.ValeurDate.HasValue) evc.ValeurTexte = evc.ValeurDate.Value.ToString("dd/MM/yyyy");

                // Each value is yielded as a PatrimoineCaracteristique. The slashes in the date
                // format are replaced by the current culture's date separator, so a date's text
                // depends on the thread's culture.
                yield return evc;
            }
        }

        /// <summary>
        /// Yields the notes of the notation that applies to the equipment, keeping those whose
        /// characteristic is active, in display order. An unknown equipment or no applicable
        /// notation gives an empty sequence.
        /// </summary>
        public IEnumerable<PatrimoineNotationCaracteristique> GetIennsDisplayed(IDbContext context, int patrimoineId)
        {
            PatrimoineNotation notation = this.GetNotationEquipement(context, patrimoineId, out PatrimoineEquipement equipement);
            if (notation == null) yield break;

            // A note is shown when its characteristic is active, in the characteristics' display
            // order.
            List<int> caracteristiqueIds = notation.Caracteristiques.Select(e => e.CaracteristiqueId).ToList();
            // One query reads the Ordre of the active characteristics among those noted. Example:
            // notes on 5, 2 and 8, with 8 inactive, 5 at Ordre 3 and 2 at Ordre 1, give {5: 3, 2:
            // 1}; the note on 8 is dropped and the note on 2 comes before the note on 5.
            Dictionary<int, short> ordres = context.Set<Models.Commun.Caracteristique>().Where(c => caracteristiqueIds.Contains(c.Id) && c.Actif).ToDictionary(c => c.Id, c => c.Ordre);
            IEnumerable<PatrimoineNotationCaracteristique> pcs = notation.Caracteristiques.Where(e => ordres.ContainsKey(e.CaracteristiqueId));

            // The sort is stable, so two notes on the same characteristic keep their notation
            // order.
            foreach (PatrimoineNotationCaracteristique ennc in pcs.OrderBy(evc => ordres[evc.CaracteristiqueId])) yield return ennc;
        }

        /// <summary>
        /// Yields characteristic id and noted value id pairs for the detail labels of the active
        /// label templates of the equipment's type. The pairs are gathered in a list first, so all
        /// queries run on the first enumeration step before anything is yielded.
        /// </summary>
        public IEnumerable<KeyValuePair<int, int>> GetIennsDetailDisplayed(IDbContext context, int patrimoineId)
        {
            List<KeyValuePair<int, int>> ids = new List<KeyValuePair<int, int>>();

            // An unknown equipment or no notation ends the sequence empty, before the label query
            // runs.
            PatrimoineNotation notation = this.GetNotationEquipement(context, patrimoineId, out PatrimoineEquipement equipement);
            if (notation == null) yield break;

            // The detail labels of the active label templates of the equipment's type are followed
            // in their Ordre sequence, so the output follows the label order and not the
            // notation's own order.
            TypePatrimoine typeEquipement = equipement.TypePatrimoine;
            // Including Caracteristique lets the Actif test below read it from the loaded rows;
            // details without a characteristic are left out in the query.
            List<LibellePatrimoineDetail> ipds = context.Set<LibellePatrimoineDetail>().Include(ld => ld.Caracteristique)
                                                        .Where(ld => ld.Caracteristique != null && ld.LibellePatrimoine.Actif && ld.LibellePatrimoine.TypePatrimoine == typeEquipement).OrderBy(ld => ld.Ordre).ToList();
            foreach (LibellePatrimoineDetail ipd in ipds)
            {
                // An inactive characteristic is skipped even when its template is active.
                if (ipd.Caracteristique.Actif)
                {
                    // With several notes on one characteristic, the first one in the notation is
                    // used.
                    PatrimoineNotationCaracteristique pcA = notation.Caracteristiques.FirstOrDefault(e => e.CaracteristiqueId == ipd.CaracteristiqueId);
                    // The key is the characteristic id and the value is the id of the value noted.
                    // A label with no note in the notation is skipped.
                    if (null != pcA && pcA.CaracteristiqueValeurId.HasValue) ids.Add(new KeyValuePair<int, int>(ipd.CaracteristiqueId.Value, pcA.CaracteristiqueValeurId.Value));
                }
            }

            foreach (KeyValuePair<int, int> id in ids) yield return id;
        }

        /// <summary>
        /// Reads through the service's context without tracking; the asset and its affectations
        /// are included.
        /// </summary>
        public PatrimoineAffectation GetPafById(int patrimoineId)
        {
            // The affectation with the latest start date for the asset, whatever its end date;
            // null when the asset has none. Ties on DateDebut leave the choice to the database.
            return Context.Set<PatrimoineAffectation>().AsNoTracking().Where(paf => paf.PatrimoineId == patrimoineId)
                          .OrderByDescending(paf => paf.DateDebut)
                          .Include(paf => paf.Patrimoine)
                          .Include(paf => paf.Patrimoine.Affectations)
                          .FirstOrDefault();
        }

        /// <summary>
        /// The affectation active at dtToFetch, both bounds inclusive and a null end open; when
        /// several overlap, the latest start wins. Example: two open affectations starting on day 1
        /// and day 10 give the day 10 one from day 10 on, and the day 1 one before it.
        /// </summary>
        public PatrimoineAffectation GetPafByIdCurrentDate(int patrimoineId, DateTime dtToFetch)
        {
            return Context.Set<PatrimoineAffectation>().AsNoTracking()
                          .Where(paf => paf.PatrimoineId == patrimoineId && paf.DateDebut <= dtToFetch && (paf.DateFin >= dtToFetch || paf.DateFin == null))
                          .OrderByDescending(paf => paf.DateDebut)
                          .Include(paf => paf.Patrimoine)
                          .Include(paf => paf.Patrimoine.Affectations)
                          .FirstOrDefault();
        }

        /// <summary>
        /// Builds an unexecuted query over affectations with their asset, its nature and its
        /// affectations; the caller runs it. Filters are added only for the arguments given: null
        /// strings and a pafId of 0 leave their filter out.
        /// </summary>
        public IQueryable<PatrimoineAffectation> GetPafsWithFilter(IDbContext context, uint pafId, string complete, string libelle, string search)
        {
            IQueryable<PatrimoineAffectation> pafs = context.Set<PatrimoineAffectation>().AsNoTracking()
                                                            .Include(paf => paf.Patrimoine)
                                                            .Include(paf => paf.Patrimoine.NaturePatrimoine)
                                                            .Include(paf => paf.Patrimoine.Affectations);

            // A non-zero pafId returns at once the affectations of that asset id, so the
            // completeness, label, code, archive and nature filters below do not apply to it.
            if (pafId != 0)
            {
                pafs = pafs.Where(paf => paf.PatrimoineId == pafId);
                return pafs;
            }

            if (complete != null)
            {
                // Any value other than NON and OUI adds no filter.
                switch (complete)
                {
                    // "NON" keeps assets that have properties but none that count. The properties
                    // are the equipment's characteristic values, and one counts when its
                    // characteristic is active.
                    case "NON":
                        pafs = pafs.Where(paf => paf.Patrimoine is Equipement && (paf.Patrimoine as Equipement).Caracteristiques.Any() &&
                                                 (paf.Patrimoine as Equipement).Caracteristiques.Count(pr => pr.Caracteristique.Actif) == 0);
                        break;
                    // OUI is the exact complement of NON: assets that are not equipment, equipment
                    // without values, and equipment with at least one active value.
                    case "OUI":
                        pafs = pafs.Where(paf => !(paf.Patrimoine is Equipement) || !(paf.Patrimoine as Equipement).Caracteristiques.Any() ||
                                                 (paf.Patrimoine as Equipement).Caracteristiques.Count(pr => pr.Caracteristique.Actif) != 0);
                        break;
                }
            }

            // Contains is translated to a SQL LIKE on the label, which the text shows by default,
            // so the match follows the database collation.
            if (libelle != null) pafs = pafs.Where(paf => paf.Patrimoine.Libelle.Contains(libelle));
            // search is matched anywhere in the affectation's CodeComplet, again as a LIKE.
            if (search != null) pafs = pafs.Where(paf => paf.CodeComplet.Contains(search));

            // Only affectations of non-archived assets whose nature code is one of the three listed
            // are returned. Trim lets codes stored with padding still match.
            IQueryable<PatrimoineAffectation> finalPafs = from paf in pafs
                                                          where !paf.Patrimoine.Archivage && (paf.Patrimoine.NaturePatrimoine.CodeComplet.Trim() == "NI" || paf.Patrimoine.NaturePatrimoine.CodeComplet.Trim() == "NF" ||
                                                                                              paf.Patrimoine.NaturePatrimoine.CodeComplet.Trim() == "VS")
                                                          select paf;

            return finalPafs;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Equipment counterpart of GetPatrimoineElementsDeclaratifsActifsByCriteres, built on the
        /// given context and left unexecuted so that the caller runs it, at once or asynchronously:
        /// active equipment under the given parent (its id, numbers or GIS code), with the given
        /// characteristic values and a full label containing libelleComplet, case ignored. Criteria
        /// left null or empty are not applied.
        /// </summary>
        private IQueryable<EquipementProxy> GetProxiesGrilleReferentielEquipementQueryable(IDbContext context, int? equipementParentId, string numeroPatrimoine1Pere, string numeroPatrimoine2Pere, string codeSIGPere, int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, string libelleComplet)
        {
            // Read once, so every active-affectation test in the query compares against the same
            // local instant, which EF6 passes to the query as a parameter.
            DateTime maintenant = DateTime.Now;
            // Only non-archived equipment, with affectations, role entries and characteristic
            // values included; every criterion below adds a further Where, so all given criteria
            // must hold together.
            IQueryable<PatrimoineEquipement> pes = context.Set<PatrimoineEquipement>().AsNoTracking()
                                                          .Where(pe => !pe.Archivage)
                                                          .Include(pe => pe.Affectations)
                                                          .Include(pe => pe.BonsRoleTiers)
                                                          .Include(pe => pe.Caracteristiques);

            // The parent is the one of an assignment active now, both bounds included and a null
            // end open.
            if (equipementParentId != null)
                pes = pes.Where(pe => pe.Affectations.Any(paf => paf.EquipementParentId == equipementParentId && paf.DateDebut <= maintenant && (paf.DateFin == null || paf.DateFin >= maintenant)));

            // The parent's number is compared in upper case on both sides, so ab12 matches AB12;
            // the parent must belong to an affectation active now, as for the id.
            if (!string.IsNullOrEmpty(numeroPatrimoine1Pere))
                pes = pes.Where(pe => pe.Affectations.Any(paf => paf.EquipementParent != null && paf.DateDebut <= maintenant && (paf.DateFin == null || paf.DateFin >= maintenant) &&
                                                                 paf.EquipementParent.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1Pere.ToUpper()));

            // Same test on the parent's second number.
            if (!string.IsNullOrEmpty(numeroPatrimoine2Pere))
                pes = pes.Where(pe => pe.Affectations.Any(paf => paf.EquipementParent != null && paf.DateDebut <= maintenant && (paf.DateFin == null || paf.DateFin >= maintenant) &&
                                                                 paf.EquipementParent.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2Pere.ToUpper()));

            if (!string.IsNullOrEmpty(codeSIGPere))
            {
                // Each kind of parent keeps its GIS code under its own characteristic.
                int codeSIGBatiment = (int)Models.Commun.CaracteristiqueEnum.BatimentCodeSIG;
                int codeSIGEspaceVert = (int)Models.Commun.CaracteristiqueEnum.EspaceVertCodeSIG;
                int codeSIGVoirie = (int)Models.Commun.CaracteristiqueEnum.VoirieCodeSIG;
                // The parent's class selects which characteristic holds its GIS code: a Batiment
                // is matched only on BatimentCodeSIG, an EspaceVert on EspaceVertCodeSIG and a
                // Voirie on VoirieCodeSIG, each compared in upper case. A parent of any other
                // class never matches.
                pes = pes.Where(pe => pe.Affectations.Any(paf => paf.EquipementParent != null && paf.DateDebut <= maintenant && (paf.DateFin == null || paf.DateFin >= maintenant) &&
                                                                 ((paf.EquipementParent is Models.Patrimoine.Batiment && (paf.EquipementParent as PatrimoineEquipement).Caracteristiques.Any(pc => pc.CaracteristiqueId == codeSIGBatiment && pc.ValeurTexte.ToUpper() == codeSIGPere.ToUpper()))
                                                                  || (paf.EquipementParent is Models.Patrimoine.EspaceVert && (paf.EquipementParent as PatrimoineEquipement).Caracteristiques.Any(pc => pc.CaracteristiqueId == codeSIGEspaceVert && pc.ValeurTexte.ToUpper() == codeSIGPere.ToUpper()))
                                                                  || (paf.EquipementParent is Models.Patrimoine.Voirie && (paf.EquipementParent as PatrimoineEquipement).Caracteristiques.Any(pc => pc.CaracteristiqueId == codeSIGVoirie && pc.ValeurTexte.ToUpper() == codeSIGPere.ToUpper())))));
            }

            // Each call may add one more Where and reads its characteristic with its own query;
            // both filters must hold when both are given.
            pes = this.WhereValeurCaracteristique(context, pes, caracteristiqueId1, valeurCaracteristique1);
            pes = this.WhereValeurCaracteristique(context, pes, caracteristiqueId2, valeurCaracteristique2);

            // libelleComplet is matched anywhere in the full label, both sides upper-cased, so
            // pompe finds POMPE 3.
            if (!string.IsNullOrEmpty(libelleComplet))
                pes = pes.Where(pe => pe.LibelleComplet.ToUpper().Contains(libelleComplet.ToUpper()));

            return pes;
        }

        /// <summary>
        /// Keeps the equipment whose value of the characteristic equals valeur, read as the
        /// characteristic's type stores it: a date as yyyy-MM-dd (the whole day), an hour as HH:mm,
        /// a number with a dot as separator, a list entry by its id, any other value as exact text.
        /// A value that cannot be read that way matches nothing. A missing id or value, or an
        /// unknown characteristic, leaves the query as it is.
        /// </summary>
        private IQueryable<PatrimoineEquipement> WhereValeurCaracteristique(IDbContext context, IQueryable<PatrimoineEquipement> pes, int? caracteristiqueId, string valeur)
        {
            if (caracteristiqueId == null || string.IsNullOrEmpty(valeur)) return pes;
            // One query per call to learn the characteristic's value type, which decides how
            // valeur is read.
            Models.Commun.Caracteristique caracteristique = context.Set<Models.Commun.Caracteristique>().AsNoTracking().FirstOrDefault(c => c.Id == caracteristiqueId);
            if (caracteristique == null) return pes;

            switch (caracteristique.TypeValeurCaracteristique)
            {
                case Models.Commun.TypeValeurCaracteristique.Date:
                    // The day is parsed exactly as yyyy-MM-dd with the invariant culture; any
                    // other shape makes the query return nothing rather than fall back to text.
                    if (!DateTime.TryParseExact(valeur, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out DateTime jour)) return pes.Where(pe => false);
                    // The half-open range from that midnight to the next matches any time of the
                    // day while excluding the following midnight.
                    DateTime lendemain = jour.AddDays(1);
                    return pes.Where(pe => pe.Caracteristiques.Any(pc => pc.CaracteristiqueId == caracteristiqueId && pc.ValeurDate >= jour && pc.ValeurDate < lendemain));
                case Models.Commun.TypeValeurCaracteristique.Heure:
                    // Example: 14:30 gives heures 14 and minutes 30, and matches any stored
                    // ValeurDate with that hour and minute, whatever its day or seconds.
                    if (!TimeSpan.TryParseExact(valeur, @"hh\:mm", CultureInfo.InvariantCulture, out TimeSpan heure)) return pes.Where(pe => false);
                    int heures = heure.Hours;
                    int minutes = heure.Minutes;
                    return pes.Where(pe => pe.Caracteristiques.Any(pc => pc.CaracteristiqueId == caracteristiqueId && pc.ValeurDate != null && pc.ValeurDate.Value.Hour == heures && pc.ValeurDate.Value.Minute == minutes));
                case Models.Commun.TypeValeurCaracteristique.Decimal:
                case Models.Commun.TypeValeurCaracteristique.Entier:
                case Models.Commun.TypeValeurCaracteristique.Monetaire:
                case Models.Commun.TypeValeurCaracteristique.OuiNon:
                    // Compared as numbers, so "12.5" matches a stored 12.50.
                    if (!decimal.TryParse(valeur, NumberStyles.Number, CultureInfo.InvariantCulture, out decimal nombre)) return pes.Where(pe => false);
                    // NumberStyles.Number with the invariant culture takes the dot as decimal
                    // separator and the comma as thousands separator, so 1,000.5 reads as 1000.5
                    // and 12,5 as 125. OuiNon values are compared with ValeurNumerique as well.
                    return pes.Where(pe => pe.Caracteristiques.Any(pc => pc.CaracteristiqueId == caracteristiqueId && pc.ValeurNumerique == nombre));
                case Models.Commun.TypeValeurCaracteristique.Liste:
                case Models.Commun.TypeValeurCaracteristique.ListeLiee:
                case Models.Commun.TypeValeurCaracteristique.ListeGenre:
                case Models.Commun.TypeValeurCaracteristique.ListeLieeEspece:
                case Models.Commun.TypeValeurCaracteristique.ListeLieeVariete:
                case Models.Commun.TypeValeurCaracteristique.ListeLieeCultivar:
                    if (!int.TryParse(valeur, NumberStyles.Integer, CultureInfo.InvariantCulture, out int entree)) return pes.Where(pe => false);
                    // A list value is matched by the id of the chosen entry, not its text: 42
                    // matches entry 42. Integer style allows surrounding spaces and a leading
                    // sign.
                    return pes.Where(pe => pe.Caracteristiques.Any(pc => pc.CaracteristiqueId == caracteristiqueId && pc.CaracteristiqueListeId == entree));
                case Models.Commun.TypeValeurCaracteristique.ListeAChoixMultiple:
                    // Any one of the entries chosen may match.
                    if (!int.TryParse(valeur, NumberStyles.Integer, CultureInfo.InvariantCulture, out int choix)) return pes.Where(pe => false);
                    // Matches when any of the value's chosen entries has the id; an equipment with
                    // entries 3 and 5 matches 5.
                    return pes.Where(pe => pe.Caracteristiques.Any(pc => pc.CaracteristiqueId == caracteristiqueId && pc.EquipementValeurCaracteristiqueListes.Any(l => l.CaracteristiqueListeId == choix)));
                default:
                    // Other types compare the whole text for equality; case and trailing spaces
                    // follow the database's comparison rules.
                    return pes.Where(pe => pe.Caracteristiques.Any(pc => pc.CaracteristiqueId == caracteristiqueId && pc.ValeurTexte == valeur));
            }
        }

        /// <summary>
        /// Ancestors of the asset, nearest first: the parent of its current assignment, then that
        /// parent's parent, up to the root. Each one is read with its assignments and third-party
        /// roles, at the asset's current date; an id met twice ends the walk.
        /// </summary>
        private IEnumerable<Models.Patrimoine.Patrimoine> PatrimoineParents(Models.Patrimoine.Patrimoine pa)
        {
            // The asset's own id is marked as seen, so a chain that leads back to it, or any loop
            // among ancestors, ends the walk instead of repeating.
            List<int> vus = new List<int> { pa.Id };
            int? pereId = pa.AffectationCourante?.PatrimoinePereId;
            while (pereId.HasValue && !vus.Contains(pereId.Value))
            {
                int id = pereId.Value;
                // Each ancestor costs one query through the service's own set, not the caller's
                // context; the includes give the next step the ancestor's affectations and the
                // caller its role entries.
                Models.Patrimoine.Patrimoine pere = Set().AsNoTracking().Include(p => p.Affectations).Include(p => p.BonsRoleTiers).FirstOrDefault(p => p.Id == id);
                // A parent id with no asset ends the walk quietly.
                if (pere == null) yield break;

                // The date is copied before the ancestor is yielded, so the caller's tests and the
                // next parent id are taken at pa's date.
                pere.CurrentDate = pa.CurrentDate;
                vus.Add(id);
                // Because this is an iterator, a caller that breaks out after this yield stops the
                // walk and no further ancestor is read.
                yield return pere;
                pereId = pere.AffectationCourante?.PatrimoinePereId;
            }
        }

        /// <summary>
        /// Placeholder for an asset the user may not see: same class, id, nature and assignments,
        /// so that it keeps its place in the tree, but a generic label and no numbers, and shown
        /// without rights (Affiche without Autorise). A null asset gives null.
        /// </summary>
        private Models.Patrimoine.Patrimoine CreePatrimoineGenerique(Models.Patrimoine.Patrimoine pa)
        {
            if (pa == null) return null;

            // The class under a lazy-loading proxy is the one created.
            Models.Patrimoine.Patrimoine generique = (Models.Patrimoine.Patrimoine)Activator.CreateInstance(System.Data.Entity.Core.Objects.ObjectContext.GetObjectType(pa.GetType()));
            // Only these members are set; every other property keeps what the parameterless
            // constructor gives the new instance.
            generique.Id = pa.Id;
            // Strings.Patrimoine is used for both the short and the full label.
            generique.Libelle = Strings.Patrimoine;
            generique.LibelleComplet = Strings.Patrimoine;
            generique.NaturePatrimoineId = pa.NaturePatrimoineId;
            generique.DateEntree = pa.DateEntree;
            generique.Archivage = pa.Archivage;
            generique.CurrentDate = pa.CurrentDate;
            generique.Affectations = pa.Affectations;
            generique.Autorise = false;
            generique.Affiche = true;
            return generique;
        }

        /// <summary>
        /// The notation set up for the equipment's type and nature, the most recently saved one
        /// when several apply (which one of two saved at the same time is not fixed); null when the
        /// equipment does not exist or no notation applies.
        /// </summary>
        private PatrimoineNotation GetNotationEquipement(IDbContext context, int patrimoineId, out PatrimoineEquipement equipement)
        {
            // Read without tracking, only to get the equipment's type and nature; the notation
            // below is read tracked, with its notes included.
            equipement = context.Set<PatrimoineEquipement>().AsNoTracking().FirstOrDefault(e => e.Id == patrimoineId);
            if (equipement == null) return null;

            TypePatrimoine typePatrimoine = equipement.TypePatrimoine;
            int? naturePatrimoineId = equipement.NaturePatrimoineId;
            // Example: two notations for this type that both list the equipment's nature give the
            // one with the larger TimeStamp.
            return context.Set<PatrimoineNotation>()
                          .Include(n => n.Caracteristiques)
                          .Where(n => n.TypePatrimoine == typePatrimoine && n.Natures.Any(na => na.NaturePatrimoineId == naturePatrimoineId))
                          .OrderByDescending(n => n.TimeStamp)
                          .FirstOrDefault();
        }

        #endregion
    }
}
