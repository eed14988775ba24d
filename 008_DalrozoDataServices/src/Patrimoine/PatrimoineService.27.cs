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
using System.Linq;
using System.Threading.Tasks;

#endregion

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        #region Public Methods

        public IEnumerable<PatrimoineProxy> GetProxiesGrilleReferentiel(Database context, int[] typePatrimoines)
        {
            // A null or empty type list is refused before any query runs.
            if (typePatrimoines == null || typePatrimoines.Length == 0) throw new Exception("Le type de patrimoine est obligatoire");
            IQueryable<Models.Patrimoine.Patrimoine> queryablePatrimoines = context.Patrimoines
                                                                                .AsNoTracking()
                                                                                .Include(p => p.Proprietes)
                                                                                .OrderBy(p => p.Code)
                                                                                .Where(p => !p.Archivage);

            if (typePatrimoines != null && typePatrimoines.Length > 0) queryablePatrimoines = queryablePatrimoines.Where(p => typePatrimoines.Contains((int)p.TypePatrimoine));

            // The ids are materialised so that the Contains below becomes an IN list against a
            // plain integer list.
            List<int> patrimoineIds = queryablePatrimoines.Select(p => p.Id).ToList();

            // Only affectations where at least one of the three person flags is set are kept.
            // Other affectations behave as if the asset had none.
            IEnumerable<PatrimoineAffectation> affectations = context.PatrimoineAffectations.AsNoTracking()
                                                                     .Include(p => p.Calculs)
                                                                     .Where(paf => (paf.Calculs.AfficheColoniePersonne || paf.Calculs.ModulationsParentesPersonne || paf.Calculs.TarificationPersonne) &&
                                                                                   patrimoineIds.Contains(paf.PatrimoineId))
                                                                     .ToList();

            // This is a left join. An asset with no qualifying affectation still gives one row,
            // with PatrimoinePereId and TiersId null and Quantite 0. An asset with two qualifying
            // affectations gives two rows.
            return from pa in queryablePatrimoines.ToList()
                   join paf in affectations on pa.Id equals paf.PatrimoineId into pafs
                   from paf in pafs.DefaultIfEmpty()
                   select new PatrimoineDalrozoDb
                   {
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

        public IEnumerable<EquipementProxy> GetProxiesGrilleReferentielEquipement(Database context, int? equipementParentId, string numeroPatrimoine1Pere, string numeroPatrimoine2Pere, string codeSIGPere, int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, string libelleComplet)
        {
            return GetProxiesGrilleReferentielEquipementQueryable(context, equipementParentId, numeroPatrimoine1Pere, numeroPatrimoine2Pere, codeSIGPere, caracteristiqueId1, valeurCaracteristique1, caracteristiqueId2, valeurCaracteristique2, libelleComplet).ToList();
        }

        public Task<List<EquipementProxy>> GetProxiesGrilleReferentielEquipementAsync(Database context, int? equipementParentId, string numeroPatrimoine1Pere, string numeroPatrimoine2Pere, string codeSIGPere, int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, string libelleComplet)
        {
            return GetProxiesGrilleReferentielEquipementQueryable(context, equipementParentId, numeroPatrimoine1Pere, numeroPatrimoine2Pere, codeSIGPere, caracteristiqueId1, valeurCaracteristique1, caracteristiqueId2, valeurCaracteristique2, libelleComplet).ToListAsync();
        }

        public IEnumerable<EquipementProxy> GetProxiesGrilleSaisieEquipement(Database context, DateTime currentDate, int[] patIds)
        {
            IEnumerable<PatrimoineAffectation> affectations = context.PatrimoineAffectations
            .Where(paf => patIds.Contains(paf.PatrimoineId))
            .Include(paf => paf.Patrimoine).ToList();

            // This sequence is lazy, but it reads the list loaded above, so each enumeration
            // repeats no database work.
            IEnumerable<int> patIds2 = affectations.Select(paf => paf.PatrimoineId);

            List<PatrimoineEquipement> result = context.PatrimoineEquipements
                .Where(p => patIds2.Contains(p.Id))
                .Include(res => res.Affectations)
                .Include(res => res.Affectations.Select(paf => paf.Parent))
                .Include(res => res.Proprietes.Select(EquipementValeurCaracteristique => EquipementValeurCaracteristique.Caracteristique))
                .Include(res => res.Notation.Select(noteCarac => noteCarac.Caracteristique))
                .Include(res => res.Notation.Select(noteCarac => noteCarac.Etat)).ToList();

            // The join keeps the order of the affectations. An equipment linked to several
            // affectations appears once per affectation, and ids with no matching equipment are
            // dropped.
            return from patId in affectations.Select(paf => paf.PatrimoineId)
                   join res in result on patId equals res.Id
                   select res;
        }

        public Task<List<EquipementProxy>> GetProxiesGrilleSaisieEquipementProxyAsync(Database context, DateTime currentDateTime, int[] patIds)
        {
            IEnumerable<PatrimoineAffectation> affectations = context.PatrimoineAffectations
                                                                     .Where(paf => patIds.Contains(paf.PatrimoineId))
                                                                     .Include(paf => paf.Patrimoine)
                                                                     .ToList();

            IEnumerable<int> patIds2 = affectations.Select(paf => paf.PatrimoineId);

            // The affectation list is loaded synchronously first. Only the equipment query runs
            // asynchronously.
            Task<List<PatrimoineEquipement>> result = context.PatrimoineEquipements
                                                             .Where(p => patIds2.Contains(p.Id))
                                                             .Include(res => res.Affectations)
                                                             .Include(res => res.Affectations.Select(paf => paf.Parent))
                                                             .Include(res => res.Proprietes.Select(EquipementValeurCaracteristique => EquipementValeurCaracteristique.Caracteristique))
                                                             .Include(res => res.Notation.Select(noteCarac => noteCarac.Caracteristique))
                                                             .Include(res => res.Notation.Select(noteCarac => noteCarac.Etat))
                                                             .ToListAsync();

            // The continuation reads pas.Result. If the query failed, that read throws inside the
            // continuation and the returned task faults with an AggregateException.
            return result.ContinueWith(pas => (from patId in affectations.Select(paf => paf.PatrimoineId)
                                               join res in pas.Result on patId equals res.Id
                                               select res).ToList<EquipementProxy>());
        }

        public IEnumerable<PatrimoineProxy> GetProxiesGrilleSaisieHOM(Database context, DateTime currentDate, int[] phIds)
        {
            IEnumerable<PatrimoineAffectation> affectations = context.PatrimoineAffectations
                                                                     .Where(paf => phIds.Contains(paf.PatrimoineId))
                                                                     .Include(paf => paf.Patrimoine)
                                                                     .ToList();

            IEnumerable<int> patIds2 = affectations.Select(paf => paf.PatrimoineId);

            List<PatrimoineArticle> result = context.PatrimoineArticles
                                                    .Where(p => patIds2.Contains(p.Id))
                                                    .Include(res => res.Affectations)
                                                    .Include(res => res.Affectations.Select(paf => paf.Parent))
                                                    .Include(res => res.Proprietes.Select(EquipementValeurCaracteristique => EquipementValeurCaracteristique.Caracteristique))
                                                    .Include(res => res.Notation.Select(noteCarac => noteCarac.Caracteristique))
                                                    .Include(res => res.Notation.Select(noteCarac => noteCarac.Etat)).ToList();

            // Each article matched by an affectation is yielded once. Affectations that have no
            // matching article contribute nothing.
            foreach (PatrimoineArticle res in result) yield return res;
        }

        /// <summary>
        /// Everything in this method, queries included, runs only when the result is first
        /// enumerated, so the context must still be open at that point.
        /// </summary>
        public Task<List<PatrimoineProxy>> GetProxiesGrilleSaisieHOMProxyAsync(Database context, DateTime currentDateTime, int[] phIds)
        {
            IEnumerable<PatrimoineAffectation> affectations = context.PatrimoineAffectations
                                                                     .Where(paf => phIds.Contains(paf.PatrimoineId))
                                                                     .Include(paf => paf.Patrimoine).ToList();

            IEnumerable<int> patIds2 = affectations.Select(paf => paf.PatrimoineId);

            Task<List<PatrimoineArticle>> result = context.PatrimoineArticles
                                                          .Where(p => patIds2.Contains(p.Id))
                                                          .Include(res => res.Affectations)
                                                          .Include(res => res.Affectations.Select(paf => paf.Parent))
                                                          .Include(res => res.Proprietes.Select(EquipementValeurCaracteristique => EquipementValeurCaracteristique.Caracteristique))
                                                          .Include(res => res.Notation.Select(noteCarac => noteCarac.Caracteristique))
                                                          .Include(res => res.Notation.Select(noteCarac => noteCarac.Etat))
                                                          .ToListAsync();

            // Converts the article list into a list of the proxy base type without filtering it.
            return result.ContinueWith(pat => pat.Result.Select(res => res).ToList<PatrimoineProxy>());
        }

        /// <summary>
        /// An asset that is allowed is returned unchanged. Otherwise the code moves up through
        /// current parents while the level is above 1, a parent id is set and the asset is not
        /// allowed. It returns the first allowed ancestor, or the last one it reached.
        /// </summary>
        public Models.Patrimoine.Patrimoine FilterMinimalEquipement(Models.Patrimoine.Patrimoine pa)
        {
            bool autorise = pa.Autorise;
            if (!autorise)
            {
                Models.Patrimoine.Patrimoine pap = pa;
                while (pap.AffectationCourante != null && pap.AffectationCourante.Niveau > 1 && pap.AffectationCourante.PatrimoinePereId != null && !pap.Autorise) pap = pap.AffectationCourante.Parent;
                return pap;
            }

            return pa;
        }

        /// <summary>
        /// Filters each asset and keeps only the first result for each Id, so two children that
        /// resolve to the same ancestor give a single entry. Null results are skipped. The Id check
        /// scans the list so far each time.
        /// </summary>
        public List<Models.Patrimoine.Patrimoine> FilterMinimalEquipement(IEnumerable<Models.Patrimoine.Patrimoine> patrimoines)
        {
            List<Models.Patrimoine.Patrimoine> filtres = new List<Models.Patrimoine.Patrimoine>();
            foreach (Models.Patrimoine.Patrimoine patrimoine in patrimoines)
            {
                Models.Patrimoine.Patrimoine filtre = this.FilterMinimalEquipement(patrimoine);
                if (filtre != null && !filtres.Select(x => x.Id).Contains(filtre.Id)) filtres.Add(filtre);
            }

            return filtres;
        }

        /// <summary>
        /// Same rule as the equipment version: null results are skipped and duplicates by Id are
        /// removed, with the first one kept.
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

        public Models.Patrimoine.Patrimoine FilterMinimalPatrimoineUserDateEquipement(Models.Patrimoine.Patrimoine pa, Utilisateur user, DateTime currentDate)
        {
            // This requires CollectiviteDAffectation to be non-null and its TiersId to have a
            // value. Otherwise .Value or the member access throws before any rule is checked.
            List<UtilisateurAffectationTiers> ats = user.AffectationsTiers.Where(c => c.TiersId == pa.CollectiviteDAffectation.TiersId.Value).ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = user.AffectationsTypePatrimoine.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine).ToList();
            // An entry matches when it has the same type and either it is marked without a
            // community while the asset has none, or it is not marked that way and either has no
            // community or names the asset's community.
            List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites =
                tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine && ((tp.SansCollectivite && pa.CollectiviteDAffectation == null) || (!tp.SansCollectivite && (tp.CollectiviteId == null || tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId)))).ToList();

            List<UtilisateurAffectationNaturePatrimoine> nps = user.AffectationsNaturePatrimoine.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId).ToList();
            List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite =
                nps.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && ((tp.SansCollectivite && pa.CollectiviteDAffectation == null) || (!tp.SansCollectivite && (tp.CollectiviteId == null || tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId)))).ToList();

            // The asset must be allowed and must belong to a community the user is assigned to.
            // After that, the type and nature rules apply.
            bool isAutorise = pa.Autorise && ats.Any() && (tps.All(tp => tp.TypePatrimoine != tp.TypePatrimoine) || tpsAvecCollectivites.Any()) &&
                              (nps.All(tp => tp.NaturePatrimoineId != tp.NaturePatrimoineId) || npsAvecCollectivite.Any());

            if (!isAutorise)
            {
                Models.Patrimoine.Patrimoine pap = pa;
                while (pap.Autorise && pap.AffectationCourante != null && pap.AffectationCourante.Niveau > 1 && pap.AffectationCourante.PatrimoinePereId != null && !pap.Autorise) pap = pap.AffectationCourante.Parent;
                return pap;
            }

            return pa;
        }

        public Models.Patrimoine.Patrimoine FilterMinimalPatrimoineUserDateEquipementVue(Models.Patrimoine.Patrimoine pa, Utilisateur user, DateTime currentDate)
        {
            // This has the same precondition as the edit variant: the asset must have an assigned
            // community with a TiersId.
            List<UtilisateurAffectationTiers> ats = user.AffectationsTiers.Where(c => c.TiersId == pa.CollectiviteDAffectation.TiersId.Value).ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = user.AffectationsTypePatrimoine.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine).ToList();
            List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites =
                tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine && ((tp.SansCollectivite && pa.CollectiviteDAffectation == null) || (!tp.SansCollectivite && (tp.CollectiviteId == null || tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId)))).ToList();

            List<UtilisateurAffectationNaturePatrimoine> nps = user.AffectationsNaturePatrimoine.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId).ToList();
            List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite =
                nps.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && ((tp.SansCollectivite && pa.CollectiviteDAffectation == null) || (!tp.SansCollectivite && (tp.CollectiviteId == null || tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId)))).ToList();

            // The view variant tests Affiche instead of Autorise. Otherwise the rules are the same
            // as in the edit variant.
            bool isAutorise = pa.Affiche && ats.Any() && (tps.All(tp => tp.TypePatrimoine != tp.TypePatrimoine) || tpsAvecCollectivites.Any()) &&
                              (nps.All(tp => tp.NaturePatrimoineId != tp.NaturePatrimoineId) || npsAvecCollectivite.Any());

            if (!isAutorise)
            {
                Models.Patrimoine.Patrimoine pap = pa;
                while (pap.Affiche && pap.AffectationCourante != null && pap.AffectationCourante.Niveau > 1 && pap.AffectationCourante.PatrimoinePereId != null && !pap.Affiche) pap = pap.AffectationCourante.Parent;
                return pap;
            }

            return pa;
        }

        public Models.Patrimoine.Patrimoine FilterMinimalPatrimoineUserDate(Models.Patrimoine.Patrimoine pa, Utilisateur user, DateTime currentDate)
        {
            // This returns the asset when it is either editable or displayed, and null otherwise.
            return pa.Autorise || pa.Affiche ? pa : null;
        }

        public Models.Patrimoine.Patrimoine FilterMinimalPatrimoineUserDateForView(Models.Patrimoine.Patrimoine pa, Utilisateur user, DateTime currentDate)
        {
            return pa.Autorise || pa.Affiche ? pa : null;
        }

        public Models.Patrimoine.Patrimoine FilterMinimalPatrimoineUserDateForViewMapping(Models.Patrimoine.Patrimoine pa, Utilisateur user, DateTime currentDate)
        {
            // When Affiche is true, AffectationCourante and its MultiCalcul must be non-null or
            // this throws. When Affiche is false, they are never read.
            return !(pa.Affiche && pa.AffectationCourante.MultiCalcul.AffichageCalculable) ? null : pa;
        }

        public IEnumerable<int> FilterMinimalPatrimoineEquipement(Database context, int patrId)
        {
            // First throws when no asset has this id. Because the method is an iterator, that
            // throw happens on enumeration, not at the call.
            Models.Patrimoine.Patrimoine pa = context.Patrimoines.First(p => p.Id == patrId);
            while (!pa.Autorise && pa.AffectationCourante != null && pa.AffectationCourante.Niveau > 1 && pa.AffectationCourante.PatrimoinePereId != null && !pa.Autorise) pa = pa.AffectationCourante.Parent;
            // This always yields exactly one id.
            yield return pa.Id;
        }


        /// <summary>
        /// Returns what the user may edit at currentDate. Assets outside the user's communities,
        /// and blocked ancestors, come back as generic placeholders from CreePatrimoineGenerique,
        /// not as the real entity.
        /// </summary>
        public IEnumerable<Models.Patrimoine.Patrimoine> GetForUserDate<T>(Database context, int tp, Utilisateur user, DateTime currentDate)
            where T : Models.Patrimoine.Patrimoine
        {
            List<UtilisateurAffectationTiers> ats = user.AffectationsTiers.ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = user.AffectationsTypePatrimoine.Where(t => !t.Archivage).ToList();
            List<UtilisateurAffectationNaturePatrimoine> cns = user.AffectationsNaturePatrimoine.Where(t => !t.Archivage).ToList();

            IQueryable<Models.Patrimoine.Patrimoine> queryable = context.Patrimoines.AsNoTracking()
                                                                        .Include(p => p.BonsRoleTiers)
                                                                        .Include(p => p.Affectations)
                                                                        .Include(pa => pa.Proprietes)
                                                                        .Include(pa => pa.Proprietes.Select(pr => pr.TypesPatrimoine))
                                                                        .Include(pa => pa.Proprietes.Select(pr => pr.TypesPatrimoine.Select(cnt => cnt.NatureCollection)))
                                                                        .Include(pa => pa.NatureCollection)
                                                                        .Include(pa => pa.NatureCollection.TypePatrimoine);

            // A tp of 0 means no type filter. The assets are then reached through affectations
            // that are visible, have a person flag, and are active on currentDate, with both ends
            // inclusive and an open end date when null. An asset with several such affectations is
            // returned several times.
            queryable = tp != 0
                ? queryable.Where(p => (int)p.TypePatrimoine == tp)
                : queryable.SelectMany(p => p.Affectations.Where(paf => (paf.Calculs.AfficheColoniePersonne || paf.Calculs.ModulationsParentesPersonne || paf.Calculs.TarificationPersonne) && paf.Visible
                                                                                                                                                           && paf.DateDeDebut <= currentDate && (paf.DateDeFin == null || paf.DateDeFin >= currentDate))
                                                          .Select(paf => paf.Patrimoine));

            // A role entry with no start date counts as always active. Otherwise it must have
            // started on or before today's date part and not have ended before it. Undefined types
            // are excluded.
            queryable = queryable.Where(p => p.BonsRoleTiers.Any(eq => eq.Date == null || eq.Date <= currentDate.Date && (eq.DateSortie == null || currentDate.Date <= eq.DateSortie))
                                             && p.TypePatrimoine != TypePatrimoine.Undefined);

            // Materialised here so that the in-memory user rules below can run per asset.
            List<Models.Patrimoine.Patrimoine> patrimoines = queryable.ToList();

            foreach (Models.Patrimoine.Patrimoine pa in patrimoines)
            {
                // The checks run in order and the first one that passes decides. A community not
                // assigned to the user gives a placeholder. No type rule for this type, or a
                // matching type rule, gives the asset. Then the nature rules are tried the same
                // way. Only when all of these fail are the parents walked.
                if (ats.All(c => c.TiersId != pa.CollectiviteDAffectation?.TiersId)) yield return this.CreePatrimoineGenerique(pa);
                else if (pa.Autorise && tps.All(t => t.TypePatrimoine != pa.TypePatrimoine)) yield return pa;
                else if (pa.Autorise && tps.Any().Warn(() => {
                             List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites = tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine &&
                                                                                                               (!tp.SansCollectivite ||
                                                                                                                pa.CollectiviteDAffectation != null) &&
                                                                                                               (!tp.SansCollectivite &&
                                                                                                                tp.CollectiviteId != null &&
                                                                                                                pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId || tp.SansCollectivite)).ToList();
                             return tpsAvecCollectivites.Any();
                         })) yield return pa;
                else if (pa.Autorise && cns.All(t => t.NaturePatrimoineId != pa.NaturePatrimoineId)) yield return pa;
                else if (pa.Autorise && cns.Any().Warn(() => {
                             List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite = cns.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) &&
                                                                                                                ((!tp.SansCollectivite && tp.CollectiviteId != null && tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite)).ToList();

                             return npsAvecCollectivite.Any();
                         })) yield return pa;
                else
                    foreach (Models.Patrimoine.Patrimoine parent in this.PatrimoineParents(pa))
                    {
                        if (!parent.Autorise)
                        {
                            yield return this.CreePatrimoineGenerique(parent);
                            break;
                        }

                        if (tps.Any(t => t.TypePatrimoine == parent.TypePatrimoine))
                        {
                            if (!tps.Any(tp => tp.TypePatrimoine == parent.TypePatrimoine && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) && ((!tp.SansCollectivite && tp.CollectiviteId != null &&
                                                                                                                                                              tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite))) break;
                        }

                        if (cns.Any(t => t.NaturePatrimoineId != parent.NaturePatrimoineId))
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
        /// This is the display counterpart of GetForUserDate. Affiche replaces Autorise in the
        /// checks, and with tp at 0 the person flags on the affectation are not required.
        /// </summary>
        public IEnumerable<Models.Patrimoine.Patrimoine> GetForUserDateForView<T>(Database context, int tp, Utilisateur user, DateTime currentDate)
            where T : Models.Patrimoine.Patrimoine
        {
            List<UtilisateurAffectationTiers> ats = user.AffectationsTiers.ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = user.AffectationsTypePatrimoine.Where(t => !t.Archivage).ToList();
            List<UtilisateurAffectationNaturePatrimoine> cns = user.AffectationsNaturePatrimoine.Where(t => !t.Archivage).ToList();

            IQueryable<Models.Patrimoine.Patrimoine> queryable = context.Patrimoines.AsNoTracking()
                                                                        .Include(p => p.BonsRoleTiers)
                                                                        .Include(p => p.BonsRoleTiers.Select(b => b.RoleTiers.Tiers.Affectations))
                                                                        .Include(p => p.Affectations)
                                                                        .Include(pa => pa.Proprietes)
                                                                        .Include(pa => pa.Proprietes.Select(pr => pr.TypesPatrimoine))
                                                                        .Include(pa => pa.Proprietes.Select(pr => pr.TypesPatrimoine.Select(cnt => cnt.NatureCollection)))
                                                                        .Include(pa => pa.NatureCollection)
                                                                        .Include(pa => pa.NatureCollection.TypePatrimoine);

            queryable = tp != 0
                ? queryable.Where(p => (int)p.TypePatrimoine == tp)
                : queryable.SelectMany(p => p.Affectations.Where(paf => paf.Visible && paf.DateDeDebut <= currentDate && (paf.DateDeFin == null || paf.DateDeFin >= currentDate)).Select(paf => paf.Patrimoine));

            // Unlike the edit variant, Undefined types are not excluded here.
            queryable = queryable.Where(p => p.BonsRoleTiers.Any(eq => eq.Date == null || eq.Date <= currentDate.Date && (eq.DateSortie == null || currentDate.Date <= eq.DateSortie)));

            List<Models.Patrimoine.Patrimoine> patrimoines = queryable.ToList();

            foreach (Models.Patrimoine.Patrimoine pa in patrimoines)
            {
                if (ats.All(c => c.TiersId != pa.CollectiviteDAffectation?.TiersId)) yield return this.CreePatrimoineGenerique(pa);
                else if (pa.Affiche && tps.All(t => t.TypePatrimoine != pa.TypePatrimoine)) yield return pa;
                else if (pa.Affiche && tps.Any().Warn(() => {
                             List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites = tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine &&
                                                                                                               (!tp.SansCollectivite ||
                                                                                                                pa.CollectiviteDAffectation != null) &&
                                                                                                               (!tp.SansCollectivite &&
                                                                                                                tp.CollectiviteId != null &&
                                                                                                                pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId || tp.SansCollectivite)).ToList();
                             return tpsAvecCollectivites.Any();
                         })) yield return pa;
                else if (pa.Affiche && cns.All(t => t.NaturePatrimoineId != pa.NaturePatrimoineId)) yield return pa;
                else if (pa.Affiche && cns.Any().Warn(() => {
                             List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite = cns.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) &&
                                                                                                                ((!tp.SansCollectivite && tp.CollectiviteId != null && tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite)).ToList();

                             return npsAvecCollectivite.Any();
                         })) yield return pa;
                else
                    foreach (Models.Patrimoine.Patrimoine parent in this.PatrimoineParents(pa))
                    {
                        // A parent becomes a placeholder only when it is neither editable nor
                        // displayed.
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

                        if (cns.Any(t => t.NaturePatrimoineId != parent.NaturePatrimoineId))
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
        /// Used for the map. Besides the date window, an asset needs a role whose third party is
        /// linked, on currentDate, to a parent the user is assigned to, and it must be displayed.
        /// </summary>
        public IEnumerable<Models.Patrimoine.Patrimoine> GetForUserDateForViewMapping<T>(Database context, int tp, Utilisateur user, DateTime currentDate)
            where T : Models.Patrimoine.Patrimoine
        {
            List<UtilisateurAffectationTiers> ats = user.AffectationsTiers.ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = user.AffectationsTypePatrimoine.Where(t => !t.Archivage).ToList();
            List<UtilisateurAffectationNaturePatrimoine> cns = user.AffectationsNaturePatrimoine.Where(t => !t.Archivage).ToList();

            IQueryable<Models.Patrimoine.Patrimoine> queryable = context.Patrimoines.AsNoTracking()
                                                                        .Include(p => p.BonsRoleTiers)
                                                                        .Include(p => p.BonsRoleTiers.Select(b => b.RoleTiers.Tiers.Affectations))
                                                                        .Include(p => p.Affectations)
                                                                        .Include(pa => pa.Proprietes)
                                                                        .Include(pa => pa.Proprietes.Select(pr => pr.TypesPatrimoine))
                                                                        .Include(pa => pa.Proprietes.Select(pr => pr.TypesPatrimoine.Select(cnt => cnt.NatureCollection)))
                                                                        .Include(pa => pa.NatureCollection)
                                                                        .Include(pa => pa.NatureCollection.TypePatrimoine);

            queryable = tp != 0
                ? queryable.Where(p => (int)p.TypePatrimoine == tp)
                : queryable.SelectMany(p => p.Affectations.Where(paf => paf.Visible && paf.DateDeDebut <= currentDate && (paf.DateDeFin == null || paf.DateDeFin >= currentDate)).Select(paf => paf.Patrimoine));

            queryable =
                queryable.Where(p => p.BonsRoleTiers.Any(eq => eq.Date == null || eq.Date <= currentDate.Date && (eq.DateSortie == null || currentDate.Date <= eq.DateSortie))
                                     && p.BonsRoleTiers.Any(bon => ats.Any(c => bon.RoleTiers.Tiers.Affectations.Any(aff => c.TiersId == aff.ParentId && aff.DateDeDebut <= currentDate
                                                                                                                                                        && (null == aff.DateDeFin || currentDate <= aff.DateDeFin))))
                                     && p.Affiche);

            // Assets with properties are kept only if one of their affectations is visible and
            // calculable for display. Assets without properties are always kept.
            queryable = queryable.Where(p => !p.Proprietes.Any() || p.Affectations.Any(a => a.Visible && a.MultiCalcul.AffichageCalculable));

            List<Models.Patrimoine.Patrimoine> patrimoines = queryable.ToList();

            foreach (Models.Patrimoine.Patrimoine pa in patrimoines)
            {
                if (ats.All(c => c.TiersId != pa.CollectiviteDAffectation?.TiersId)) yield return this.CreePatrimoineGenerique(pa);
                else if (pa.Affiche && pa.AffectationCourante.MultiCalcul.AffichageCalculable && tps.All(t => t.TypePatrimoine != pa.TypePatrimoine)) yield return pa;
                else if (pa.Affiche && pa.AffectationCourante.MultiCalcul.AffichageCalculable && tps.Any().Warn(() => {
                             List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites = tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine &&
                                                                                                               (!tp.SansCollectivite ||
                                                                                                                pa.CollectiviteDAffectation != null) &&
                                                                                                               (!tp.SansCollectivite &&
                                                                                                                tp.CollectiviteId != null &&
                                                                                                                pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId || tp.SansCollectivite)).ToList();
                             return tpsAvecCollectivites.Any();
                         })) yield return pa;
                else if (pa.Affiche && pa.AffectationCourante.MultiCalcul.AffichageCalculable && cns.All(t => t.NaturePatrimoineId != pa.NaturePatrimoineId)) yield return pa;
                else if (pa.Affiche && pa.AffectationCourante.MultiCalcul.AffichageCalculable && cns.Any().Warn(() => {
                             List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite =
                                 cns.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) &&
                                                 ((!tp.SansCollectivite && tp.CollectiviteId != null && tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite))
                                     .ToList();

                             return npsAvecCollectivite.Any();
                         })) yield return pa;
                else
                    foreach (Models.Patrimoine.Patrimoine parent in this.PatrimoineParents(pa))
                    {
                        // A parent that is not both displayed and calculable is returned as a
                        // placeholder and ends the walk.
                        if (!(parent.Affiche && parent.AffectationCourante.MultiCalcul.AffichageCalculable))
                        {
                            yield return this.CreePatrimoineGenerique(parent);
                            break;
                        }

                        if (tps.Any(t => t.TypePatrimoine == parent.TypePatrimoine))
                        {
                            if (!tps.Any(tp => tp.TypePatrimoine == parent.TypePatrimoine && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) && ((!tp.SansCollectivite && tp.CollectiviteId != null &&
                                                                                                                                                              tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite))) break;
                        }

                        if (cns.Any(t => t.NaturePatrimoineId != parent.NaturePatrimoineId))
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
        /// For each allowed asset below level 1 with a parent, the parent is loaded by a separate
        /// query per row, so the cost grows with the number of matching assets.
        /// </summary>
        public IEnumerable<Models.Patrimoine.Patrimoine> GetForUser(Database context)
        {
            foreach (Models.Patrimoine.Patrimoine patrimoine in context.Patrimoines
                                                                       .Include(p => p.Affectations)
                                                                       .AsNoTracking()
                                                                       .Where(p =>
                                                                                  p.Autorise && p.AffectationCourante != null &&
                                                                                  p.AffectationCourante.Niveau > 1 &&
                                                                                  p.AffectationCourante.PatrimoinePereId != null))
            {
                // The parent is looked up among the affectations by the current parent id,
                // skipping soft and archived rows. SingleOrDefault throws if more than one row
                // matches.
                Models.Patrimoine.Patrimoine parent = context.PatrimoineAffectations.Where(p => p.Id == patrimoine.AffectationCourante.PatrimoinePereId && !p.Soft && p.Archivage == false).Include(p => p.Patrimoine).Select(p => p.Patrimoine).AsNoTracking().SingleOrDefault();

                // A missing or blocked parent is replaced by a placeholder. Otherwise the real
                // parent is yielded.
                if (parent == null || !parent.Autorise) yield return this.CreePatrimoineGenerique(parent);
                else yield return parent;
            }
        }

        /// <summary>
        /// The rules are the same as GetForUserDateForView. This variant is kept as a separate
        /// entry point.
        /// </summary>
        public IEnumerable<Models.Patrimoine.Patrimoine> GetForUserDateVue<T>(Database context, int tp, Utilisateur user, DateTime currentDate)
            where T : Models.Patrimoine.Patrimoine
        {
            List<UtilisateurAffectationTiers> ats = user.AffectationsTiers.ToList();
            List<UtilisateurAffectationTypePatrimoine> tps = user.AffectationsTypePatrimoine.Where(t => !t.Archivage).ToList();
            List<UtilisateurAffectationNaturePatrimoine> cns = user.AffectationsNaturePatrimoine.Where(t => !t.Archivage).ToList();

            IQueryable<Models.Patrimoine.Patrimoine> queryable = context.Patrimoines.AsNoTracking()
                                                                        .Include(p => p.BonsRoleTiers)
                                                                        .Include(p => p.BonsRoleTiers.Select(b => b.RoleTiers.Tiers.Affectations))
                                                                        .Include(p => p.Affectations)
                                                                        .Include(pa => pa.Proprietes)
                                                                        .Include(pa => pa.Proprietes.Select(pr => pr.TypesPatrimoine))
                                                                        .Include(pa => pa.Proprietes.Select(pr => pr.TypesPatrimoine.Select(cnt => cnt.NatureCollection)))
                                                                        .Include(pa => pa.NatureCollection)
                                                                        .Include(pa => pa.NatureCollection.TypePatrimoine);

            queryable = tp != 0
                ? queryable.Where(p => (int)p.TypePatrimoine == tp)
                : queryable.SelectMany(p => p.Affectations.Where(paf => paf.Visible && paf.DateDeDebut <= currentDate && (paf.DateDeFin == null || paf.DateDeFin >= currentDate)).Select(paf => paf.Patrimoine));

            // Only the role date window is applied here. Community and display rules are checked
            // in memory below.
            queryable = queryable.Where(p => p.BonsRoleTiers.Any(eq => eq.Date == null || eq.Date <= currentDate.Date && (eq.DateSortie == null || currentDate.Date <= eq.DateSortie)));

            List<Models.Patrimoine.Patrimoine> patrimoines = queryable.ToList();

            foreach (Models.Patrimoine.Patrimoine pa in patrimoines)
            {
                if (ats.All(c => c.TiersId != pa.CollectiviteDAffectation?.TiersId)) yield return this.CreePatrimoineGenerique(pa);
                else if (pa.Affiche && tps.All(t => t.TypePatrimoine != pa.TypePatrimoine)) yield return pa;
                else if (pa.Affiche && tps.Any().Warn(() => {
                             List<UtilisateurAffectationTypePatrimoine> tpsAvecCollectivites = tps.Where(tp => tp.TypePatrimoine == pa.TypePatrimoine &&
                                                                                                               (!tp.SansCollectivite ||
                                                                                                                pa.CollectiviteDAffectation != null) &&
                                                                                                               (!tp.SansCollectivite &&
                                                                                                                tp.CollectiviteId != null &&
                                                                                                                pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId || tp.SansCollectivite)).ToList();
                             return tpsAvecCollectivites.Any();
                         })) yield return pa;
                else if (pa.Affiche && cns.All(t => t.NaturePatrimoineId != pa.NaturePatrimoineId)) yield return pa;
                else if (pa.Affiche && cns.Any().Warn(() => {
                             List<UtilisateurAffectationNaturePatrimoine> npsAvecCollectivite = cns.Where(tp => tp.NaturePatrimoineId == pa.NaturePatrimoineId && (!tp.SansCollectivite || pa.CollectiviteDAffectation != null) &&
                                                                                                                ((!tp.SansCollectivite && tp.CollectiviteId != null && tp.CollectiviteId != null && pa.CollectiviteDAffectation?.TiersId == tp.CollectiviteId) || tp.SansCollectivite)).ToList();

                             return npsAvecCollectivite.Any();
                         })) yield return pa;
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

                        if (cns.Any(t => t.NaturePatrimoineId != parent.NaturePatrimoineId))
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
        /// Yields the characteristic values flagged for equipment display, ordered by display
        /// order, with unordered ones last.
        /// </summary>
        public IEnumerable<PatrimoineCaracteristique> GetIensDisplayed(Database context, int patrimoineId)
        {
            // This query is tracked, so the StringValue set below changes entities held by the
            // context and would be written if that context is saved.
            List<EquipementValeurCaracteristique> evcs = context.EquipementValeurCaracteristiques.Where(e => e.PatrimoineEquipementId == patrimoineId && e.Caracteristique.AffichageEquipement)
                                                                .ToList();

            // A null display order is treated as int.MaxValue, so those values come after all
            // ordered ones.
            foreach (EquipementValeurCaracteristique evc in evcs.OrderBy(evc => evc.Caracteristique.OrdreAffichageEquipement ?? int.MaxValue))
            {
                // Date characteristics get their text set from the date as day/month/year. Dates
                // that are null keep their existing StringValue.
                if (evc.Caracteristique.TypeCaracteristique == TypeCaracteristique.Date) if (evc.DateValue.HasValue) evc.StringValue = evc.DateValue.Value.ToString("dd/MM/yyyy");

                yield return evc;
            }
        }

        /// <summary>
        /// Only the most recent notation counts. No notation gives an empty sequence.
        /// </summary>
        public IEnumerable<PatrimoineNotationCaracteristique> GetIennsDisplayed(Database context, int patrimoineId)
        {
            // If two notations share the latest timestamp, which one is picked is not fixed by
            // this ordering.
            PatrimoineNotation notation = context.PatrimoineNotations.Where(n => n.PatrimoineEquipementId == patrimoineId).OrderByDescending(n => n.NotationDateTime).FirstOrDefault();
            if (notation == null) yield break;


            IEnumerable<PatrimoineNotationCaracteristique> pcs = notation.PatrimoineCaracteristiques.Where(e => e.AffichageEquipement);

            foreach (PatrimoineNotationCaracteristique ennc in pcs.OrderBy(evc => evc.OrdreAffichageEquipement ?? int.MaxValue)) yield return ennc;
        }

        public IEnumerable<KeyValuePair<int, int>> GetIennsDetailDisplayed(Database context, int patrimoineId)
        {
            List<KeyValuePair<int, int>> ids = new List<KeyValuePair<int, int>>();

            // The newest notation is used, as in GetIennsDisplayed. Without one, nothing is
            // yielded.
            PatrimoineNotation notation = context.PatrimoineNotations.Where(n => n.PatrimoineEquipementId == patrimoineId).OrderByDescending(n => n.NotationDateTime).FirstOrDefault();
            if (notation == null) yield break;

            // Equipment detail labels are followed in their Ordre sequence, so the output follows
            // the label order and not the notation's own order.
            List<LibellePatrimoineDetail> ipds = context.LibellesPatrimoineDetail.Where(ld => ld.Caracteristique != null && ld.TypePatrimoine == TypePatrimoine.Equipement).OrderBy(ld => ld.Ordre).ToList();
            foreach (LibellePatrimoineDetail ipd in ipds)
            {
                if (ipd.Caracteristique.AffichageEquipement)
                {
                    PatrimoineNotationCaracteristique pcA = notation.PatrimoineCaracteristiques.FirstOrDefault(e => e.AffichageEquipement && e.CaracteristiqueId == ipd.CaracteristiqueId);
                    // The key is the characteristic id and the value is the note id. A label with
                    // no displayed note in the notation is skipped.
                    if (null != pcA) ids.Add(new KeyValuePair<int, int>(ipd.CaracteristiqueId, pcA.NoteId));
                }
            }

            foreach (KeyValuePair<int, int> id in ids) yield return id;
        }

        /// <summary>
        /// Uses its own context, disposed on return, so only the included navigations are usable on
        /// the result.
        /// </summary>
        public PatrimoineAffectation GetPafById(int patrimoineId)
        {
            using (Database context = new Database())
            {
                // Returns the affectation with the latest start date, whatever its end date. Null
                // means the asset has no affectations.
                return context.PatrimoineAffectations.Where(paf => paf.PatrimoineId == patrimoineId)
                              .OrderByDescending(paf => paf.DateDeDebut)
                              .Include(paf => paf.Patrimoine)
                              .Include(paf => paf.Patrimoine.Affectations)
                              .Include(paf => paf.Calculs)
                              .Include(paf => paf.Patrimoine.Adresse)
                              .Include(paf => paf.Patrimoine.Adresse.Quartier)
                              .FirstOrDefault();
            }
        }

        public PatrimoineAffectation GetPafByIdCurrentDate(int patrimoineId, DateTime dtToFetch)
        {
            using (Database context = new Database())
            {
                // Returns the affectation active at dtToFetch, with both bounds inclusive and a
                // null end treated as open. When several overlap, the latest start wins.
                return context.PatrimoineAffectations
                              .Where(paf => paf.PatrimoineId == patrimoineId && paf.DateDeDebut <= dtToFetch && (paf.DateDeFin >= dtToFetch || paf.DateDeFin == null))
                              .OrderByDescending(paf => paf.DateDeDebut)
                              .Include(paf => paf.Patrimoine)
                              .Include(paf => paf.Patrimoine.Affectations)
                              .Include(paf => paf.Calculs)
                              .Include(paf => paf.Patrimoine.Adresse)
                              .Include(paf => paf.Patrimoine.Adresse.Quartier)
                              .FirstOrDefault();
            }
        }

        /// <summary>
        /// Builds a query without running it. The caller enumerates it while the context is still
        /// open.
        /// </summary>
        public IQueryable<PatrimoineAffectation> GetPafsWithFilter(Database context, uint pafId, string complete, string libelle, string search)
        {
            IQueryable<PatrimoineAffectation> pafs = context.PatrimoineAffectations.AsNoTracking()
                                                            .Include(paf => paf.Patrimoine)
                                                            .Include(paf => paf.Patrimoine.Proprietes.Select(pr => pr.TypesPatrimoine))
                                                            .Include(paf => paf.Patrimoine.NatureCollection)
                                                            .Include(paf => paf.Patrimoine.NatureCollection.TypePatrimoine)
                                                            .Include(paf => paf.Patrimoine.Affectations)
                                                            .Include(paf => paf.Calculs);

            // A non-zero id returns at once, so the completeness, text, archive and nature filters
            // are not applied in that case.
            if (pafId != 0)
            {
                pafs = pafs.Where(paf => paf.PatrimoineId == pafId);
                return pafs;
            }

            if (complete != null)
            {
                switch (complete)
                {
                    // "NON" keeps assets that have properties but none that count. A property
                    // counts when it applies to equipment, is not archived, and either has a
                    // characteristic or has id 43 without one.
                    case "NON":
                        pafs = pafs.Where(paf => paf.Patrimoine.Proprietes.Any() && paf.Patrimoine.Proprietes.Count(pr =>
                                                                                                                        (pr.CaracteristiqueId == 43 && pr.Caracteristique == null ||
                                                                                                                         pr.Caracteristique != null) && pr.TypesPatrimoine.Any(t => t.TypePatrimoine == TypePatrimoine.Equipement) &&
                                                                                                                        (pr.Caracteristique == null || pr.Caracteristique.Archivage == false)) == 0);
                        break;
                    // "OUI" is the complement: no properties at all, or at least one counting
                    // property. Any other value for complete leaves the query unfiltered.
                    case "OUI":
                        pafs = pafs.Where(paf => !paf.Patrimoine.Proprietes.Any() || paf.Patrimoine.Proprietes.Count(pr =>
                                                                                                                         (pr.CaracteristiqueId == 43 && pr.Caracteristique == null ||
                                                                                                                          pr.Caracteristique != null) &&
                                                                                                                         pr.TypesPatrimoine.Any(t => t.TypePatrimoine == TypePatrimoine.Equipement) &&
                                                                                                                         (pr.Caracteristique == null || pr.Caracteristique.Archivage == false)) != 0);
                        break;
                }
            }

            // Contains is translated to a SQL LIKE on the text, so the match follows the database
            // collation.
            if (libelle != null) pafs = pafs.Where(paf => paf.Patrimoine.Text.Contains(libelle));
            if (search != null) pafs = pafs.Where(paf => paf.CodeComplet.Contains(search));

            // Only non-archived affectations whose nature code is one of the three listed are
            // returned. Trim lets codes stored with padding still match.
            IQueryable<PatrimoineAffectation> finalPafs = from paf in pafs
                                                          where !paf.Archivage && (paf.Patrimoine.NaturePatrimoine.CodeCollection.Trim() == "NI" || paf.Patrimoine.NaturePatrimoine.CodeCollection.Trim() == "NF" ||
                                                                                   paf.Patrimoine.NaturePatrimoine.CodeCollection.Trim() == "VS")
                                                          select paf;

            return finalPafs;
        }

        #endregion
    }
}
