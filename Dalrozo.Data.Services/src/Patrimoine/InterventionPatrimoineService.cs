/*
 * Reads and updates InterventionPatrimoine rows, which tie a patrimoine item to an intervention, a
 * repair order or a task. Lookups call Context.Initialize with disableLazysLoading false before
 * querying and true afterwards. They read without tracking and load the results into memory before
 * returning them. When a row is modified, missing affectation, owner, service and budget fields
 * are copied from the linked patrimoine, and the linked intervention is passed to
 * UpdateEquipementId. When a row is added, the parent's equipment or vehicles are given even
 * shares of the repartition.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.ParcAuto;


namespace Dalrozo.Data.Services.Patrimoine
{
    public class InterventionPatrimoineService : Service<InterventionPatrimoine>, IInterventionPatrimoineService
    {
        /// <summary>
        /// InterventionsService is used by both OnModified and OnAdded. The repair order and task
        /// services are used only by OnAdded to fetch the parent record.
        /// </summary>
        public InterventionPatrimoineService(IDbContext dbContext, IInterventionService interventionsService, IOrdresDeReparationService ordresDeReparationService, ITachesService tachesService)
            : base(dbContext)
        {
            InterventionsService = interventionsService;
            OrdresDeReparationService = ordresDeReparationService;
            TachesService = tachesService;
        }

        private IInterventionService InterventionsService { get; set; }
        private IOrdresDeReparationService OrdresDeReparationService { get; set; }
        private ITachesService TachesService { get; set; }

        /// <summary>
        /// On PostgreSQL the rows are loaded with ToList and wrapped again with AsQueryable. Any
        /// Where or Include a caller adds afterwards then runs in memory on that snapshot, not in
        /// the database. Other providers get the deferred base query.
        /// </summary>
        public override IQueryable<InterventionPatrimoine> Queries(DateTime? upsizeTs = default(DateTime?))
        {
            // PB DU QUERIES LAZY AVEC POSTGRE
            // Les query materialiseés (executés dans Entity Framework) sont mis en cache
            // dans la context EF 
            // Avec un database context de longue durée, (ou une requête qui se rafraichit, comme les TS)
            // on est sûre d'avoir des données périmées.
            // https://github.com/linq2db/linq2db/issues/1483#issuecomment-376033692
            // Donc j'ajout ici un ToList() afin de forcer la materialisation
            if (Context.IsPostgre())
            {
                var ipas = Set();
                // Without a timestamp every row of the set is loaded. With one, GetExpression
                // builds the predicate body from an empty type list, the InterventionPatrimoine
                // parameter and the upsizeTs constant. That body is wrapped in a typed lambda, so
                // Where filters in the database before ToList.
                if (!upsizeTs.HasValue)
                {
                    return ipas.ToList().AsQueryable();

                }
                else
                {
                    var t = typeof(InterventionPatrimoine);

                    var p = Expression.Parameter(t);

                    var rExpr = GetExpression(new List<Type>(), null, t, p, Expression.Constant(upsizeTs.Value));

                    var l = Expression.Lambda<Func<InterventionPatrimoine, bool>>(rExpr, p);

                    var i = ipas.Where(l);

                    return i.ToList().AsQueryable();
                }
            }
            return base.Queries(upsizeTs);
        }

        protected override void OnModified(EntityState entityState, InterventionPatrimoine entity)
        {
            base.OnModified(entityState, entity);

            // Cas des interventions patrimoines créés sans passer par l'interface javascript.
            if (!entity.PatrimoineAffectationId.HasValue)
            {
                // A missing PatrimoineAffectationId is the cue to fill these fields, so
                // entity.Patrimoine must be loaded here. Owner and service are both resolved
                // against the same now, so they describe one instant. If AffectationCourante is
                // null, the affectation id stays null and this block runs again on the next
                // modification.
                entity.PatrimoineAffectationId = entity.Patrimoine.AffectationCourante?.Id;
                var now = GetCurrentDateTime();
                entity.ProprietairePatrimoineId = GetTiers(entity, RoleId.Proprietaire, now); 
                entity.ServicePatrimoineId = GetTiers(entity, RoleId.ServiceAT, now); 
                entity.ProprietaireBudgetPatrimoineId = entity.Patrimoine.ProprietaireBudgetId;
            }

            // This runs on every modification that has an intervention, whether or not the fields
            // above were just filled.
            if (entity.InterventionId.HasValue)
                // Reclaculer les les réparations patrimoine du bon de travail lié
                InterventionsService.UpdateEquipementId(entity.InterventionId.Value);
        }

        /// <summary>
        /// Sorts the patrimoine's BonsRoleTiers by DateDeFin in ascending order. It then takes the
        /// first entry with the requested role that is still open, meaning it has no end date or
        /// ends after now, and returns its TiersId, or null if none qualifies. Example: given one
        /// ended Proprietaire entry and one open one, the ended entry is skipped and the open one's
        /// TiersId is returned.
        /// </summary>
        private int? GetTiers(InterventionPatrimoine ipa, RoleId roleId , DateTime now)
        {
            return ipa.Patrimoine.BonsRoleTiers
                .OrderBy(brt => brt.DateDeFin)
                .FirstOrDefault(brt =>
                                    (brt.DateDeFin == null || brt.DateDeFin > now)
                                    && brt.RoleId == roleId)?.TiersId;
        }


        /// <summary>
        /// La méthode n'est pas optimisée. Elle sert pour les services afin d'enregistrer en cache l'objet en le recuperant
        /// depuis la base de données.
        /// </summary>
        public IQueryable<InterventionPatrimoine> GetInterventionPatrimoinesLightList()
        {
            // Lazy loading is switched on only while the query runs. The ToList before AsQueryable
            // makes the returned IQueryable enumerate an in-memory list, so nothing more is read
            // from the database after the setting is switched back.
            Context.Initialize(disableLazysLoading: false);

            var results = Set()
                .AsNoTracking()
                .AsQueryable()
                .ToList()
                .AsQueryable();

            Context.Initialize(disableLazysLoading: true);

            return results;
        }

        /// <summary>
        /// La méthode n'est pas optimisée. Elle sert pour les services afin d'enregistrer en cache l'objet en le recuperant
        /// depuis la base de données.
        /// </summary>
        public InterventionPatrimoine GetInterventionPatrimoineLightById(int id)
        {
            Context.Initialize(disableLazysLoading: false);

            // Returns null if no row has this id.
            var result = Set()
                .AsNoTracking()
                .FirstOrDefault(ip => ip.Id == id);

            Context.Initialize(disableLazysLoading: true);

            return result;
        }

        /// <summary>
        /// La me+thode n'est pas optimisée. Elle sert pour les services afin d'enregistrer en cache l'objet en le recuperant
        /// depuis la base de données.
        /// </summary>
        public IQueryable<InterventionPatrimoine> GetByCriteres(int? patrimoineId, int? interventionId, int? tacheId)
        {
            // Each supplied criterion adds another Where, so the criteria combine with AND. When
            // all three are null, every row of the set is returned. Example: patrimoineId 5 with
            // tacheId 9 keeps only rows that have both PatrimoineId 5 and TacheId 9.
            Context.Initialize(disableLazysLoading: false);

            var query = Set()
                .AsNoTracking()
                .AsQueryable();

            if (patrimoineId.HasValue)
                query = query.Where(
                    i => i.PatrimoineId != null
                         && i.PatrimoineId == (int)patrimoineId);

            if (interventionId.HasValue)
                query = query.Where(
                    i => i.InterventionId != null
                         && i.InterventionId == (int)interventionId);

            if (tacheId.HasValue)
                query = query.Where(
                    i => i.TacheId != null
                         && i.TacheId == (int)tacheId);

            query = query.ToList().AsQueryable();

            Context.Initialize(disableLazysLoading: true);

            return query;
        }

        public List<InterventionPatrimoine> GetFromInterventionIds(List<int> listInterventionIds)
        {
            Context.Initialize(disableLazysLoading: false);

            List<InterventionPatrimoine> ips = null;
            // On PostgreSQL the id list goes into the query as a Contains filter. Elsewhere every
            // row with a PatrimoineId is loaded first and joined in memory, and a null
            // InterventionId never matches. Duplicate ids in the list produce duplicate rows only
            // in the join branch, because Join emits one result per matching pair while Contains
            // keeps each row once. An empty list gives an empty result in both branches.
            if (Context.IsPostgre())
            {
                ips = Set()
                    .AsNoTracking()
                    .Where(x => x.PatrimoineId != null && x.InterventionId != null 
                                && listInterventionIds.Contains(x.InterventionId.Value))
                    .ToList();

            }
            else
            {
                ips = Set()
                    .AsNoTracking()
                    .Where(x => x.PatrimoineId != null)
                    .ToList()
                    .Join(listInterventionIds,
                          ipa => ipa.InterventionId,
                          intId => (int?)intId,
                          (ipa, intId) => ipa)
                    .ToList();
            }

            Context.Initialize(disableLazysLoading: true);
            return ips;
        }

        /// <summary>
        /// Uses the same two strategies as GetFromInterventionIds, keyed on OrdreDeReparationId,
        /// with the same behavior for duplicate ids.
        /// </summary>
        public List<InterventionPatrimoine> GetFromORVIds(List<int> listORVIds)
        {
            Context.Initialize(disableLazysLoading: false);

            List<InterventionPatrimoine> ips = null;
            if (Context.IsPostgre())
            {
                ips = Set()
                    .AsNoTracking()
                    .Where(x => x.PatrimoineId != null && x.OrdreDeReparationId != null 
                                && listORVIds.Contains(x.OrdreDeReparationId.Value))
                    .ToList();

            }
            else
            {
                ips = Set()
                    .AsNoTracking()
                    .Where(x => x.PatrimoineId != null)
                    .ToList()
                    .Join(listORVIds,
                          ipa => ipa.OrdreDeReparationId,
                          orvId => (int?) orvId,
                          (ipa, orvId) => ipa)
                    .ToList();
            }

            Context.Initialize(disableLazysLoading: true);

            return ips;
        }
        
        /// <summary>
        /// Uses the same two strategies again, keyed on TacheId.
        /// </summary>
        public List<InterventionPatrimoine> GetFromTacheIds(List<int> listTacheIds)
        {
            Context.Initialize(disableLazysLoading: false);

            List<InterventionPatrimoine> ips = null;
            if (Context.IsPostgre())
            {
                ips = Set()
                    .AsNoTracking()
                    .Where(x => x.PatrimoineId != null && x.TacheId != null 
                                && listTacheIds.Contains(x.TacheId.Value))
                    .ToList();

            }
            else
            {
                ips = Set()
                    .AsNoTracking()
                    .Where(x => x.PatrimoineId != null)
                    .ToList()
                    .Join(listTacheIds,
                          ipa => ipa.TacheId,
                          tacheId => (int?)tacheId,
                          (ipa, tacheId) => ipa)
                    .ToList();
            }

            Context.Initialize(disableLazysLoading: true);

            return ips;
        }

        /// <summary>
        /// Only one parent is handled, checked in the order intervention, repair order, task, so
        /// the first id present wins. Lazy loading is on while the parent is fetched. Inside each
        /// branch it is switched off again as soon as the lookup returns.
        /// </summary>
        public override void OnAdded(InterventionPatrimoine entity)
        {
            base.OnAdded(entity);
            Context.Initialize(false);

            if (entity.InterventionId.HasValue)
            {
                var intervention = InterventionsService
                    .Queries(null)
                    .Include(inter => inter.Equipements)
                    .FirstOrDefault(inter => inter.Id == entity.InterventionId);
                Context.Initialize(true);

                if (intervention != null)
                {
                    // Every equipment of the intervention gets the same share, 1/count, which
                    // overwrites any earlier value. Example: with 4 equipments each Repartition
                    // becomes 0.25. With 3, each becomes 0.3333333333333333333333333333, so the
                    // shares add up to 0.9999999999999999999999999999 rather than exactly 1.
                    var count = intervention.Equipements.Count;
                    var res = Decimal.One / count;
                    foreach (var af in intervention.Equipements)
                    {
                        af.Repartition = res;
                    }
                }
            }
            else if (entity.OrdreDeReparationId.HasValue)
            {
                var orv = OrdresDeReparationService
                    .Queries(null)
                    .Include(ipa => ipa.Vehicules)
                    .FirstOrDefault(or => or.Id == entity.OrdreDeReparationId);
                Context.Initialize(true);

                if (orv != null)
                {
                    // The repair order's vehicles are split evenly the same way.
                    var count = orv.Vehicules.Count;
                    var res = Decimal.One / count;
                    foreach (var af in orv.Vehicules)
                    {
                        af.Repartition = res;
                    }
                }
            } 
            else if (entity.TacheId.HasValue)
            {
                var tache = TachesService
                    .Queries(null)
                    .Include(ta => ta.Equipements)
                    .FirstOrDefault(ta => ta.Id == entity.TacheId);
                Context.Initialize(true);

                if (tache != null)
                {
                    // The task's equipment is split evenly the same way.
                    var count = tache.Equipements.Count;
                    var res = Decimal.One / count;
                    foreach (var af in tache.Equipements)
                    {
                        af.Repartition = res;
                    }
                }
            }
        }

    }
}
