/*
 * Reads and updates BonDeTravaux work orders on top of the hour-based base service, and keeps the
 * linked Intervention in step with them. Read methods start from Queries or base.Queries and keep
 * orders by intervention and work state. They restrict results by executing service through
 * DroitsRestrictifsService. Most of them run the query between a Context.Initialize(false) and a
 * Context.Initialize() call, so the data is loaded before the context is reset. The add and update
 * hooks first call the base implementation, then push state, amounts or hours onto the
 * Intervention. Adding agent hours also recomputes the start and end dates of the work from every
 * dated activity on the order.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Services.References;
using EntityState = System.Data.Entity.EntityState;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Specializes BonHeuresService for BonDeTravaux by giving it the application parameters and
    /// query source for work orders and by extending its add, update and validation hooks.
    /// </summary>
    public class BonsDeTravauxService : BonHeuresService<BonDeTravaux>, IBonsDeTravauxService
    {
        /// <summary>
        /// Every collaborator is kept in a property; only dbContext is passed to the base service.
        /// </summary>
        public BonsDeTravauxService(
            IDbContext dbContext,
            IInterventionService interventionsService,
            IUtilisateursService utilisateursService,
            IConfigurationApplicationService configurationApplicationService,
            IConfigurationUtilisateurService configurationUtilisateurService,
            IDroitsRestrictifsService droitsRestrictifsService,
            IPatrimoineService patrimoineService,
            IUtilisateurAffectationTiersService utilisateurAffectationTiersService,
            IUtilisateurAffectationTypePatrimoineService utilisateurAffectationTypePatrimoineService,
            IUtilisateurAffectationNaturePatrimoineService utilisateurAffectationNaturePatrimoineService)
            : base(dbContext)
        {
            InterventionsService = interventionsService;
            UtilisateursService = utilisateursService;
            ConfigApplicationService = configurationApplicationService;
            ConfigUtilisateurService = configurationUtilisateurService;
            DroitsRestrictifsService = droitsRestrictifsService;
            PatrimoineService = patrimoineService;
            UtilisateurAffectationTiersService = utilisateurAffectationTiersService;
            UtilisateurAffectationTypePatrimoineService = utilisateurAffectationTypePatrimoineService;
            UtilisateurAffectationNaturePatrimoineService = utilisateurAffectationNaturePatrimoineService;
        }

        #region Properties

        /// <summary>
        /// Each of these overrides returns a fixed ParametreConfigApplication member for this
        /// service, one per billing kind.
        /// </summary>
        public override ParametreConfigApplication FacturationMainOeuvreValeurDefautParametre
        {
            get { return ParametreConfigApplication.FacturationMainOeuvreValeurDefaut; }
        }

        public override ParametreConfigApplication FacturationBSDefautParametre
        {
            get { return ParametreConfigApplication.FacturationBSDefaut; }
        }

        public override ParametreConfigApplication FacturationDFDefautParametre
        {
            get { return ParametreConfigApplication.FacturationDFDefaut; }
        }

        public override ParametreConfigApplication FacturationVehiculeValeurDefautParametre
        {
            get { return ParametreConfigApplication.FacturationVehiculeValeurDefaut; }
        }

        public override ParametreConfigApplication FacturationLivraisonARValeurDefautParametre
        {
            get { return ParametreConfigApplication.FacturationLivrRAValeurDefaut; }
        }

        public override ParametreConfigApplication FacturationLivraisonPEValeurDefautParametre
        {
            get { return ParametreConfigApplication.FacturationLivrPEValeurDefaut; }
        }

        public override ParametreConfigApplication FacturationPretValeurDefautParametre
        {
            get { return ParametreConfigApplication.FacturationPretValeurDefaut; }
        }

        /// <summary>
        /// Set once in the constructor; UtilisateursService is the only one that can be read from
        /// outside the class.
        /// </summary>
        private IInterventionService InterventionsService { get; set; }
        public IUtilisateursService UtilisateursService { get; private set; }
        private IConfigurationApplicationService ConfigApplicationService { get; set; }
        private IConfigurationUtilisateurService ConfigUtilisateurService { get; set; }
        private IDroitsRestrictifsService DroitsRestrictifsService { get; set; }
        private IPatrimoineService PatrimoineService { get; set; }
        private IUtilisateurAffectationTiersService UtilisateurAffectationTiersService { get; set; }
        private IUtilisateurAffectationTypePatrimoineService UtilisateurAffectationTypePatrimoineService { get; set; }
        private IUtilisateurAffectationNaturePatrimoineService UtilisateurAffectationNaturePatrimoineService { get; set; }

        #endregion

        #region Methods

        #region Retrieving

        /// <summary>
        /// Returns the source of the queries as a IQueryable object containing all the BonDeTravaux.
        /// </summary>
        /// <returns>A BonDeTravaux IQueryable object</returns>
        public override IQueryable<BonDeTravaux> Queries(DateTime? upsizeTs = null)
        {
            // Tracking is switched off on the base query and again at the end of each branch
            // below, so the entities returned by this override are not tracked by the context.
            var queries = base.Queries(upsizeTs).AsNoTracking();

            // The returned query runs only when it is enumerated, but the two Load calls here
            // execute as soon as Queries is called, even if the caller never enumerates the
            // result.
            Set<TypeActivite>().AsNoTracking()
                .Load();

            // Only characteristics whose category has the Agent or Service tiers type, or the
            // Formation or Permis kind, are loaded, together with their category and model.
            Set<Caracteristique>().Where(c =>
                c.CategorieCaracteristique.TypeTiers == TypeTiers.Agent ||
                c.CategorieCaracteristique.TypeTiers == TypeTiers.Service ||
                c.CategorieCaracteristique.TypeAutre == CategorieCaracteristiqueTypeAutre.Formation ||
                c.CategorieCaracteristique.TypeAutre == CategorieCaracteristiqueTypeAutre.Permis)
                .AsNoTracking()
                .Include(c => c.CategorieCaracteristique)
                .Include(c => c.ModeleCaracteristique)
                .Load();

            //the Oracle 11 provider causes some Oracle exceptions if the following part is added to the linq query (in this case, 
            //it does not seems to have an impact on the result of the query for Oracle. For Access database it is working well (default case below).
            //If another provider than the Oracle 11 one is used with Oracle, this may cause issues (untested scenario). In doubt, the default case is 
            //safer both for Oracle and Access.
            if (!Context.IsOracle() || Context.IsOracle12())
            {
                // This branch also reaches each agent's qualification, overtime, affectations and
                // characteristics, and the vehicle of each vehicle hour; the Oracle 11 branch only
                // brings the hour collections and attachments.
                return queries
               .Include(bt => bt.HeuresAgent.Select(ha => ha.Agent.Qualification))
               .Include(bt => bt.HeuresAgent.Select(ha => ha.HeureSupplementaire))
               .Include(bt => bt.HeuresVehicule.Select(hv => hv.Vehicule))
               .Include(bt => bt.HeuresAgent.Select(ha => ha.Agent.Affectations))
               .Include(bt => bt.HeuresAgent.Select(ha => ha.Agent.Caracteristiques))
               .Include(bt => bt.PiecesJointes)
               .AsNoTracking();
            }
            else
            {
                //special case for Oracle 11 in order Oracle does not generate any exception
                return queries
                .Include(bt => bt.HeuresAgent)
                .Include(bt => bt.HeuresVehicule)
                .Include(bt => bt.PiecesJointes)
                .AsNoTracking();
            }


        }

        public override void OnAdded(BonDeTravaux entity)
        {
            base.OnAdded(entity);

            //updates state of intervention
            var intervention = entity.Intervention;
            if (intervention != null)
            {
                // An intervention still in EnCoursCreation or EnAttenteCreation becomes ValideCree
                // once a work order is added to it; any other state is kept as is.
                if (intervention.EtatDemande == EtatDemande.EnCoursCreation || intervention.EtatDemande == EtatDemande.EnAttenteCreation)
                    intervention.EtatDemande = EtatDemande.ValideCree;
            }
            // Runs after the creation-state change above, so the intervention's work state is
            // updated on the same Intervention object.
            OnEtatTravauxUpdated(entity);
        }

        public override void OnUpdated(BonDeTravaux entity)
        {
            base.OnUpdated(entity);
            // Every update re-runs the propagation to the intervention after the base handling, so
            // a change of EtatTravaux on the order is reflected on its intervention.
            OnEtatTravauxUpdated(entity);
        }

        protected override Expression<Func<BonsFacturation, bool>> GetBonsFacturationWhere(BonDeTravaux entity)
        {
            // Billing rows are matched through the order's intervention, not the order itself, so
            // all work orders of one intervention select the same BonsFacturation rows;
            // entity.Intervention must be set because its Id is read by the expression.
            return bf => bf.InterventionId == entity.Intervention.Id;
        }

        /// <summary>
        /// Retourne la liste des bons de travaux non terminés
        /// </summary>
        /// <param name="upsizeTs"></param>
        /// <returns></returns>
        public IQueryable<BonDeTravaux> GetBonsDeTravauxNonTermines(DateTime? upsizeTs = null, bool eagerLoading = false)
        {
            // The finally block makes Context.Initialize() run again even when the authorized
            // query or the affectation loading throws.
            try
            {
                // Timeout à augmenter car la requête peut être longue
                Context.Initialize(false);
                // Timeout de 10min
                Context.CommandTimeout = 600;

                // The factory keeps only orders whose intervention is ValideCree and whose own
                // state is neither Termine nor Annule; ServiceExecutantId is the key passed for
                // the restriction.
                var inProgressBT = DroitsRestrictifsService.GetAuthorizedQuery(AffectationType.ExecutantBonDeTravaux, upsizeTs,
                    date => Queries(date)
                    .AsNoTracking()
                    .Where(bt => bt.Intervention.EtatDemande == EtatDemande.ValideCree && bt.EtatTravaux != EtatTravaux.Termine && bt.EtatTravaux != EtatTravaux.Annule),
                    bt => bt.ServiceExecutantId);

                // With eagerLoading, the list also carries the intervention equipment with each
                // patrimony's affectations, the executing service, and the affectations of agents
                // and vehicles; without it, only what Queries includes is loaded.
                List<BonDeTravaux> list = eagerLoading ? inProgressBT.AsNoTracking()
                    .Include(bt => bt.Intervention.Equipements.Select(ipa => ipa.Patrimoine.Affectations))
                    .Include(bt => bt.ServiceExecutant)
                    .Include(bt => bt.HeuresAgent.Select(ha => ha.Agent.Affectations))
                    .Include(bt => bt.HeuresVehicule.Select(hv => hv.Vehicule.Affectations)).ToList() :
                    inProgressBT.AsNoTracking().ToList();

                // The three affectation lists are loaded once here and reused for every equipment
                // below instead of being queried per item; only the tiers list is filtered on the
                // ExecutantBonDeTravaux role.
                var utilisateurAffectationTiers = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.ExecutantBonDeTravaux).ToList();
                var utilisateurAffectationTypePatrimoine = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine().ToList();
                var utilisateurAffectationNaturePatrimoine = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine().ToList();
                // Only role assignments tied to a patrimony, for the executing role, and still
                // open are kept; a null DateDeFin counts as open. Example: with the clock at
                // 10:00, a DateDeFin of 09:59 is dropped and one of 10:01 is kept.
                var bonsRoleTiers = Set<BonsRoleTiers>().AsNoTracking()
                    .Where(brt => brt.PatrimoineId != null && brt.RoleId == RoleId.ExecutantBonDeTravaux && (brt.DateDeFin == null || brt.DateDeFin > DateTime.Now)).ToList();
                //Patrimoines dont l'utilisateur a une affectation
                if (utilisateurAffectationTiers.Count > 0 || utilisateurAffectationTypePatrimoine.Count() > 0 || utilisateurAffectationNaturePatrimoine.Count() > 0)
                {
                    // SetAutorise is called only when at least one of the three lists is
                    // non-empty; when all three are empty, the patrimonies keep the state they
                    // were loaded with.
                    foreach (var bonDeTravaux in list)
                    {
                        if (bonDeTravaux.Intervention != null && bonDeTravaux.Intervention.Equipements != null)
                        {
                            foreach (var eqp in bonDeTravaux.Intervention.Equipements)
                            {
                                // Orders with no intervention or no equipment collection are
                                // skipped, and so are equipment entries without a Patrimoine.
                                if (eqp.Patrimoine != null)
                                    PatrimoineService.SetAutorise(eqp.Patrimoine, utilisateurAffectationTiers, utilisateurAffectationTypePatrimoine,
                                        utilisateurAffectationNaturePatrimoine, bonsRoleTiers);
                            }
                        }
                    }
                }
                // The list is already in memory, so further filters a caller adds to this
                // IQueryable run in LINQ to Objects and do not reach the database.
                return list.AsQueryable();
            }
            finally { Context.Initialize(); }

        }

        /// <summary>
        /// The restriction here comes straight from the connected user's affectations rather than
        /// through GetAuthorizedQuery. The query starts from Set() rather than Queries, so only the
        /// includes listed below are loaded.
        /// </summary>
        public List<BonDeTravaux> GetBonsDeTravauxNonTerminesForSynchro()
        {
            Context.Initialize(false);

            // Termine and Annule are held in an array so the exclusion is written as a single
            // Contains test in the query.
            var atArray = new[] { EtatTravaux.Termine, EtatTravaux.Annule };
            IQueryable<BonDeTravaux> query = Set()
                .AsNoTracking()
                .Include(x => x.PiecesJointes)
                .Include(x => x.Intervention)
                .Include(x => x.Intervention.PiecesJointes)
                .Include(x => x.HeuresAgent.Select(ha => ha.Agent.Affectations))
                .Include(x => x.HeuresVehicule)
                .Where(x => x.Intervention.EtatDemande == EtatDemande.ValideCree && !atArray.Contains(x.EtatTravaux));
            //revient en arrière par repect du principe UCM
            var userId = UtilisateursService.GetConnectedUserId();
            // A user with no executing-service affectation gets every open order; once the user
            // has one, only orders whose executing service is among the affected ids are kept.
            if (DroitsRestrictifsService.HasAffectation(AffectationType.ExecutantBonDeTravaux, userId))
            {
                var restrictedServiceExecutantDeBonDeTravauxIds = DroitsRestrictifsService
                        .GetAffectations(AffectationType.ExecutantBonDeTravaux, userId)
                        .Select(rsebt => rsebt.AffectationId).ToList();
                // The null test comes before the cast, so orders without a ServiceExecutantId are
                // excluded rather than compared.
                query = query.Where(x => x.ServiceExecutantId != null && restrictedServiceExecutantDeBonDeTravauxIds.Contains((int)x.ServiceExecutantId));
            }
            // The query is executed here, before Context.Initialize() is called on the next line.
            var list = query
                .ToList();
            Context.Initialize();
            return list;

        }

        /// <summary>
        /// Retourne le nombre d'éléments des bons de travaux non terminés
        /// </summary>
        /// <param name="upsizeTs"></param>
        /// <returns></returns>
        public int GetBonsDeTravauxNonTerminesCount(DateTime? upsizeTs = null)
        {
            // Counts the same filtered set that GetBonsDeTravauxNonTermines builds, but it starts
            // from base.Queries, so this class's includes and Load calls are not run, and only Id
            // is projected before counting.
            Context.Initialize(false);
            var coll = DroitsRestrictifsService.GetAuthorizedQuery(AffectationType.ExecutantBonDeTravaux, upsizeTs,
                   date => base.Queries(date)
                   .AsNoTracking()
                   .Where(bt => bt.Intervention.EtatDemande == EtatDemande.ValideCree && bt.EtatTravaux != EtatTravaux.Termine && bt.EtatTravaux != EtatTravaux.Annule),
                   bt => bt.ServiceExecutantId);

            int retVal = coll.Select(x => x.Id).Count();
            Context.Initialize();
            return retVal;
        }

        #endregion

        #region Updating

        public override void AddHeureAgent(BonHeureEntity entity, decimal amount, bool facturable, decimal nbHeures)
        {
            // After the base handling, the amount is added to MontantMainDOeuvre and the hours to
            // NombreDHeures of the intervention.
            base.AddHeureAgent(entity, amount, facturable, nbHeures);
            //mise à jour de l'intervention associée
            var intervention = ((BonDeTravaux)entity).Intervention;
            if (intervention != null)
            {
                intervention.MontantMainDOeuvre += amount;
                // NombreDHeures starts from the first added value when it is null, because adding
                // to null would leave it null: from null, adding 2.5 hours gives 2.5, and adding
                // 1.5 more gives 4.
                if (intervention.NombreDHeures != null)
                    intervention.NombreDHeures += nbHeures;
                else
                    intervention.NombreDHeures = nbHeures;
            }

            // Only agent hours trigger the recalculation of the start and end dates; vehicle hours
            // and supplies update the intervention amounts without it.
            TryToUpdateDateDebutDesTravaux((BonDeTravaux)entity);
        }

        public override void AddHeureVehicule(BonHeureEntity entity, decimal amount, bool facturable)
        {
            base.AddHeureVehicule(entity, amount, facturable);
            //mise à jour de l'intervention associée
            var intervention = ((BonDeTravaux)entity).Intervention;
            if (intervention != null)
            {
                // Only the amount is added to the intervention for vehicle hours; no hour count is
                // accumulated there.
                intervention.MontantHeuresVehicule += amount;
            }
        }

        /// <summary>
        /// Takes the earliest date across agent hours, vehicle hours, DiversFournitures,
        /// BonsDeSortie and the Commande rows linked to this order. Min over nullable values
        /// ignores nulls and returns null for an empty set, so agent hours from 3 May, no vehicle
        /// hours and a supply on 1 May give 1 May.
        /// </summary>
        private void TryToUpdateDateDebutDesTravaux(BonDeTravaux entity)
        {
            DateTime? dateDebutMo = entity.HeuresAgent.Min(i => (DateTime?)i.DateRealisation);
            DateTime? dateDebutPJ = entity.HeuresVehicule.Min(i => (DateTime?)i.DateRealisation);
            DateTime? dateDebutDF = entity.DiversFournitures.Min(i => (DateTime?)i.DateFourniture);
            DateTime? dateDebutBS = entity.BonsDeSortie.Min(i => (DateTime?)i.DateSortie);
            // The order date is read from the database by joining Commande to CommandeLigne and to
            // the CommandeVentilLigne rows of this work order; a Commande with several matching
            // lines appears several times, which does not change the minimum.
            DateTime? dateDebutCmd = Set<Commande>()
                       .Join(Set<CommandeLigne>(), cmde => cmde.Id, cmdeLigne => cmdeLigne.CommandeId, (cmde, cmdeLigne) => new { cmde, cmdeLigne })
                       .Join(Set<CommandeVentilLigne>().Where(cvl => cvl.BonDeTravauxId == entity.Id),
                             h => h.cmdeLigne.Id, cmdeVentilLigne => cmdeVentilLigne.CommandeLigneId,
                             (h, cmdeVentilLigne) => (DateTime?)h.cmde.DateCommande).Min();

            // The nulls of sources without any date are ignored here too, so the result is null
            // only when all five sources are empty.
            DateTime? dateAuPlusTot = new DateTime?[] { dateDebutMo, dateDebutPJ, dateDebutDF, dateDebutBS, dateDebutCmd }.Min();

            // When no source has a date, neither the start nor the end is touched; otherwise any
            // stored start is replaced, and the end is then recomputed with the new start as its
            // lower bound.
            if (dateAuPlusTot != null)
            {
                entity.DateDebutTravaux = dateAuPlusTot;
                TryToUpdateDateFinDesTravaux(entity);
            }
        }

        private void TryToUpdateDateFinDesTravaux(BonDeTravaux entity)
        {
            // Mirrors the start computation, using Max over the same five sources, so the latest
            // activity date is taken.
            DateTime? dateFinMo = entity.HeuresAgent.Max(i => (DateTime?)i.DateRealisation);
            DateTime? dateFinPJ = entity.HeuresVehicule.Max(i => (DateTime?)i.DateRealisation);
            DateTime? dateFinDF = entity.DiversFournitures.Max(i => (DateTime?)i.DateFourniture);
            DateTime? dateFinBS = entity.BonsDeSortie.Max(i => (DateTime?)i.DateSortie);
            DateTime? dateFinCmd = Set<Commande>()
                       .Join(Set<CommandeLigne>(), cmde => cmde.Id, cmdeLigne => cmdeLigne.CommandeId, (cmde, cmdeLigne) => new { cmde, cmdeLigne })
                       .Join(Set<CommandeVentilLigne>().Where(cvl => cvl.BonDeTravauxId == entity.Id),
                             h => h.cmdeLigne.Id, cmdeVentilLigne => cmdeVentilLigne.CommandeLigneId,
                             (h, cmdeVentilLigne) => (DateTime?)h.cmde.DateCommande).Max();
            // As with the start date, the result is null only when none of the five sources has a
            // date.
            DateTime? dateAuPlusTard = new DateTime?[] { dateFinMo, dateFinPJ, dateFinDF, dateFinBS, dateFinCmd }.Max();

            // The end date only moves to the latest activity date when it would not be earlier
            // than an end date already set nor earlier than the start date; with a stored end of
            // 12 March and a latest hour on 15 March, the end moves to 15 March.
            if (dateAuPlusTard != null && !((entity.DateFinTravaux.HasValue && entity.DateFinTravaux > dateAuPlusTard) ||
                                            entity.DateDebutTravaux.HasValue && entity.DateDebutTravaux > dateAuPlusTard))
                entity.DateFinTravaux = dateAuPlusTard;
        }

        protected override void OnEtatTravauxUpdated(BonDeTravaux entity)
        {
            base.OnEtatTravauxUpdated(entity);

            //mise à jour de l'état des travaux de l'intervention
            var intervention = entity.Intervention;
            // An intervention already Termine or Annule is left unchanged.
            if (intervention != null &&
                intervention.EtatTravaux != EtatTravaux.Termine && intervention.EtatTravaux != EtatTravaux.Annule)
            {
                // A work order that is EnCours or Termine puts its intervention into EnCours, so a
                // finished order marks its intervention as in progress, not finished; other states
                // of the order leave the intervention unchanged.
                if (entity.EtatTravaux == EtatTravaux.EnCours || entity.EtatTravaux == EtatTravaux.Termine)
                    intervention.EtatTravaux = EtatTravaux.EnCours;
            }
        }

        public override void Validate(BonDeTravaux bt, EntityState state, ICollection<System.ComponentModel.DataAnnotations.ValidationResult> validationResults)
        {
            base.Validate(bt, state, validationResults);

            // Only additions are checked here; updates get the base validation alone. Missing
            // values are first taken from the user configuration, and an error is reported only
            // when that fails too.
            if (state == EntityState.Added)
            {
                // Le service exécutant est obligatoire
                if (!bt.ServiceExecutantId.HasValue)
                {
                    // If RessourcesAtelierExecutant is also empty, the error is attached to
                    // ServiceExecutantId and the property stays null.
                    var serviceExecutantId = ConfigUtilisateurService.GetValue<int?>(ParametreConfigUtilisateur.RessourcesAtelierExecutant);
                    if (!serviceExecutantId.HasValue)
                        validationResults.Add(new System.ComponentModel.DataAnnotations.ValidationResult(Strings.LAtelierExecutantParDefautNEstPasDefiniDansLaConfigurationUtilisateur,
                            new[] { EntityExtensions.GetPropertyName<BonDeTravaux, int?>(bt, b => b.ServiceExecutantId) }));
                    else
                        bt.ServiceExecutantId = serviceExecutantId.Value;
                }

                // Le type d'activité est obligatoire vu le paramétrage
                if (!bt.TypeActiviteId.HasValue)
                {
                    // When TravauxTypeActivite is empty, an error is added only if
                    // TravauxActiviteTypeObligatoire is true; otherwise TypeActiviteId stays null
                    // without error.
                    var typeActiviteId = ConfigUtilisateurService.GetValue<int?>(ParametreConfigUtilisateur.TravauxTypeActivite);
                    if (!typeActiviteId.HasValue)
                    {
                        if (ConfigApplicationService.GetValue<bool>(ParametreConfigApplication.TravauxActiviteTypeObligatoire))
                            validationResults.Add(new System.ComponentModel.DataAnnotations.ValidationResult(Strings.LeTypeDActiviteParDefautNEstPasDefiniDansLaConfigurationUtilisateur,
                                new[] { EntityExtensions.GetPropertyName<BonDeTravaux, int?>(bt, b => b.TypeActiviteId) }));
                    }
                    else
                        bt.TypeActiviteId = typeActiviteId.Value;
                }

                // Renseigner le Maitre d'Oeuvre à l'ajout
                if (!bt.MaitreDOeuvreId.HasValue)
                {
                    // MaitreDOeuvreId is filled only when a default exists; its absence is not an
                    // error.
                    var maitreDOeuvreId = ConfigUtilisateurService.GetValue<int?>(ParametreConfigUtilisateur.RessourcesAgentElaborateur);
                    if (maitreDOeuvreId.HasValue)
                        bt.MaitreDOeuvreId = maitreDOeuvreId;
                }

                //modifier la date du bon à l'ajout
                bt.DateDuBon = GetCurrentDateTime();
            }
        }

        public IQueryable<BonDeTravaux> GetBonsDeTravauxLightList()
        {
            // Uses base.Queries, so none of this class's includes are loaded, and the list is
            // built before the context is reset.
            Context.Initialize(false);
            var list = base.Queries(null).AsNoTracking().ToList();
            Context.Initialize();
            return list.AsQueryable();
        }

        public BonDeTravaux GetBonDeTravauxLightById(int id)
        {
            // Uses the same lighter base query for a single order; it returns null when no order
            // has the given id.
            Context.Initialize(false);
            var t = base.Queries(null).AsNoTracking().FirstOrDefault(bt => bt.Id == id);
            Context.Initialize();
            return t;
        }

        public IQueryable<BonDeTravaux> GetByCriteres(int? interventionId,
            int? typeActiviteId, string numero, DateTime? dateBonDebut, DateTime? dateBonFin,
            int? codeEtatTravaux, int? tiersExecutantId)
        {
            Context.Initialize(false);
            // Each criterion that is set narrows the query further, and all of them must hold
            // together; with every criterion null or empty, every order from Queries is kept.
            var coll = (IQueryable<BonDeTravaux>)Queries();
            if (interventionId.HasValue)
                coll = coll.Where(bt => bt.InterventionId == interventionId);
            if (typeActiviteId.HasValue)
                coll = coll.Where(bt => bt.TypeActiviteId != null && bt.TypeActiviteId == typeActiviteId);
            if (!string.IsNullOrEmpty(numero))
                coll = coll.Where(bt => bt.Numero.ToUpper() == numero.ToUpper());

            if (dateBonDebut.HasValue)
                coll = coll.Where(bt => bt.DateDuBon >= dateBonDebut);
            if (dateBonFin.HasValue)
                coll = coll.Where(bt => bt.DateDuBon <= dateBonFin);

            if (codeEtatTravaux.HasValue)
                coll = coll.Where(bt => (int)bt.EtatTravaux == codeEtatTravaux);
            if (tiersExecutantId.HasValue)
                coll = coll.Where(bt => bt.ServiceExecutantId != null && bt.ServiceExecutantId == tiersExecutantId);

            // The query runs here, before the context is reset, so callers receive an in-memory
            // collection.
            coll = coll.ToList().AsQueryable();
            Context.Initialize();
            return coll;
        }

        #endregion

        public override void AddDiversFourniture(BonHeureEntity entity, decimal amount, bool facturable)
        {
            // Supply amounts go to MontantFournitures of the intervention; unlike agent hours,
            // they do not recompute the work dates.
            base.AddDiversFourniture(entity, amount, facturable);
            //mise à jour de l'intervention associée
            var intervention = ((BonDeTravaux)entity).Intervention;
            if (intervention != null)
            {
                intervention.MontantFournitures += amount;
            }
        }

        #endregion
    }
}
