/*
 * Provides the shared service logic for task entities of type T, layered on BonHeuresService.
 * Queries builds the task query, first loading reference data and equipment controls into the
 * context, then choosing how deeply to include related data depending on the database provider.
 * The unfinished-task methods run that query or the base one through DroitsRestrictifsService and
 * change context settings while they read, restoring them afterwards. OnAdded attaches a billing
 * record whose flags come from application configuration, and Validate fills a new task's empty
 * workshop, activity type and activity nature from the per-user configuration keys chosen by the
 * task's TypeTache.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Generic over any Tache subtype, so every query, hook and validation below works on the
    /// concrete task type T.
    /// </summary>
    public abstract class TachesServiceBase<T> : BonHeuresService<T>, ITachesServiceBase<T> where T : Tache
    {
        /// <summary>
        /// Holds the three user configuration keys that give one task kind its default executing
        /// workshop, activity nature and activity type.
        /// </summary>
        private class TacheParametresConfigUtilisateur
        {
            public ParametreConfigUtilisateur ServiceExecutantId { get; set; }
            public ParametreConfigUtilisateur NatureActiviteId { get; set; }
            public ParametreConfigUtilisateur TypeActiviteId { get; set; }
        }

        /// <summary>
        /// Stores each injected service for later use and builds the per-instance lookup of default
        /// configuration keys. Only the database context is passed to the base constructor.
        /// </summary>
        public TachesServiceBase(IDbContext dbContext, IPatrimoineService patrimoineService, IConfigurationApplicationService configurationApplicationService, IConfigurationUtilisateurService configurationUtilisateurService, IDroitsRestrictifsService droitsRestrictifsService, IUtilisateurAffectationTiersService utilisateurAffectationTiersService, IUtilisateurAffectationTypePatrimoineService utilisateurAffectationTypePatrimoineService, IUtilisateurAffectationNaturePatrimoineService utilisateurAffectationNaturePatrimoineService, IUtilisateursService utilisateursService) : base(dbContext)
        {
            PatrimoineService = patrimoineService;
            ConfigApplicationService = configurationApplicationService;
            ConfigUtilisateurService = configurationUtilisateurService;
            DroitsRestrictifsService = droitsRestrictifsService;
            UtilisateurAffectationTiersService = utilisateurAffectationTiersService;
            UtilisateurAffectationTypePatrimoineService = utilisateurAffectationTypePatrimoineService;
            UtilisateurAffectationNaturePatrimoineService = utilisateurAffectationNaturePatrimoineService;
            UtilisateursService = utilisateursService;

            // Maps each task kind, as returned by the task's TypeTache, to the user configuration
            // keys for its default executing workshop, activity nature and activity type. It is
            // used by Validate when those fields are empty on a new task.
            ParametresConfigUtilisateur = new Dictionary<TypeTache, TacheParametresConfigUtilisateur>
            {
                { TypeTache.Batiment, new TacheParametresConfigUtilisateur
                    {
                        ServiceExecutantId = ParametreConfigUtilisateur.Taches_Batiment_ServiceExecutantId,
                        NatureActiviteId = ParametreConfigUtilisateur.Taches_Batiment_NatureActiviteId,
                        TypeActiviteId = ParametreConfigUtilisateur.Taches_Batiment_TypeActiviteId
                    }
                },
                { TypeTache.EspaceVert, new TacheParametresConfigUtilisateur
                    {
                        ServiceExecutantId = ParametreConfigUtilisateur.Taches_EspaceVert_ServiceExecutantId,
                        NatureActiviteId = ParametreConfigUtilisateur.Taches_EspaceVert_NatureActiviteId,
                        TypeActiviteId = ParametreConfigUtilisateur.Taches_EspaceVert_TypeActiviteId
                    }
                },
                { TypeTache.Voirie, new TacheParametresConfigUtilisateur
                    {
                        ServiceExecutantId = ParametreConfigUtilisateur.Taches_Voirie_ServiceExecutantId,
                        NatureActiviteId = ParametreConfigUtilisateur.Taches_Voirie_NatureActiviteId,
                        TypeActiviteId = ParametreConfigUtilisateur.Taches_Voirie_TypeActiviteId
                    }
                },
                { TypeTache.Administrative, new TacheParametresConfigUtilisateur
                    {
                        ServiceExecutantId = ParametreConfigUtilisateur.Taches_Administratives_ServiceExecutantId,
                        NatureActiviteId = ParametreConfigUtilisateur.Taches_Administratives_NatureActiviteId,
                        TypeActiviteId = ParametreConfigUtilisateur.Taches_Administratives_TypeActiviteId
                    }
                }
            };
        }

        /// <summary>
        /// These overrides send the base class's billing default lookups to the task-specific
        /// application parameters, and OnAdded reads its flags through them.
        /// </summary>
        public override ParametreConfigApplication FacturationMainOeuvreValeurDefautParametre => ParametreConfigApplication.TacheFacturationMainOeuvreValeurDefaut;
        public override ParametreConfigApplication FacturationBSDefautParametre => ParametreConfigApplication.TacheFacturationBSValeurDefaut;
        public override ParametreConfigApplication FacturationDFDefautParametre => ParametreConfigApplication.TacheFacturationDFValeurDefaut;
        public override ParametreConfigApplication FacturationVehiculeValeurDefautParametre => ParametreConfigApplication.TacheFacturationVehiculeValeurDefaut;
        public override ParametreConfigApplication FacturationLivraisonARValeurDefautParametre => ParametreConfigApplication.TacheFacturationLivraisonARValeurDefaut;
        public override ParametreConfigApplication FacturationLivraisonPEValeurDefautParametre => ParametreConfigApplication.TacheFacturationLivraisonPEValeurDefaut;
        public override ParametreConfigApplication FacturationPretValeurDefautParametre => ParametreConfigApplication.TacheFacturationPretValeurDefaut;

        private IPatrimoineService PatrimoineService { get; set; }
        private IConfigurationApplicationService ConfigApplicationService { get; set; }
        private IConfigurationUtilisateurService ConfigUtilisateurService { get; set; }
        private IDroitsRestrictifsService DroitsRestrictifsService { get; set; }
        private IUtilisateurAffectationTiersService UtilisateurAffectationTiersService { get; set; }
        private IUtilisateurAffectationTypePatrimoineService UtilisateurAffectationTypePatrimoineService { get; set; }
        private IUtilisateurAffectationNaturePatrimoineService UtilisateurAffectationNaturePatrimoineService { get; set; }
        /// <summary>
        /// Validate reads this with the indexer, so a TypeTache with no entry among the four kinds
        /// registered in the constructor throws KeyNotFoundException.
        /// </summary>
        private IDictionary<TypeTache, TacheParametresConfigUtilisateur> ParametresConfigUtilisateur { get; set; }
        /// <summary>
        /// Public, unlike the other services, and set only in the constructor.
        /// </summary>
        public IUtilisateursService UtilisateursService { get; private set; }


        /// <summary>
        /// Starts from the base query, then runs several separate load queries into the context
        /// before returning a query with includes. Because of this, even a caller that never
        /// enumerates the result has already caused database reads.
        /// </summary>
        public override IQueryable<T> Queries(DateTime? upsizeTs)
        {
            IQueryable<T> queryTaches = base.Queries(upsizeTs);

            /* Chargement "a la main" pour éviter le problème 'InvalidCastException' à cause de GetMemberValue qui ne peut pas marcher.
             * http://stackoverflow.com/questions/20564514/entity-framework-isenumerable-detects-hashset-as-an-enumerable */
            Set<NatureActivite>().Load();
            Set<TypeActivite>().Load();

            // Loads only the characteristics whose category has TypeTiers Aucun or
            // TechnicienInterfAPC, or TypeAutre equal to one of the two work-order quality kinds,
            // together with their category and model.
            Set<Caracteristique>().Where(c =>
                // Tiers
                c.CategorieCaracteristique.TypeTiers == TypeTiers.Aucun || c.CategorieCaracteristique.TypeTiers == TypeTiers.TechnicienInterfAPC ||
                c.CategorieCaracteristique.TypeAutre == TypeAutre.BonTravauxQualiteDeService ||
                c.CategorieCaracteristique.TypeAutre == TypeAutre.BonTravauxQualiteDeFacturation
            ).Include(c => c.CategorieCaracteristique).Include(c => c.ModeleCaracteristique).Load();

            // Loads the controls of every equipment line on the tasks, along with each control's
            // model and its points to verify, so those entities are already tracked when the task
            // query runs.
            queryTaches
                .SelectMany(t => t.Equipements)
                .SelectMany(ipa => ipa.Controles)
                    .Include(ic => ic.Controle.ModeleControle.PointsAVerifier)
                .Load();

            // Applies the deep includes (agent characteristics, assignments, qualification,
            // overtime, vehicles) on non-Oracle databases and on Oracle 12. Other Oracle versions
            // get only the first-level collections.
            if (!Context.IsOracle() || Context.IsOracle12())
            {
                return queryTaches
                    .Include(t => t.Equipements.Select(ipa => ipa.Controles))
                    .Include(t => t.HeuresAgent.Select(ha => ha.Agent.Caracteristiques))
                    .Include(t => t.HeuresAgent.Select(ha => ha.Agent.Affectations))
                    .Include(t => t.HeuresAgent.Select(ha => ha.Agent.Qualification))
                    .Include(t => t.HeuresAgent.Select(ha => ha.HeureSupplementaire))
                    .Include(t => t.HeuresVehicule.Select(hv => hv.Vehicule))
                    .Include(t => t.PiecesJointes)
                ;
            }

            return queryTaches
                .Include(t => t.Equipements.Select(ipa => ipa.Controles))
                .Include(t => t.HeuresAgent)
                .Include(t => t.HeuresVehicule)
                .Include(t => t.PiecesJointes)
            ;
        }

        /// <summary>
        /// Lets the base class find the billing records of one task by matching TacheId to the
        /// entity's Id.
        /// </summary>
        protected override Expression<Func<BonsFacturation, bool>> GetBonsFacturationWhere(T entity)
        {
            return bf => bf.TacheId == entity.Id;
        }

        /// <summary>
        /// Turns off change detection and raises the command timeout to 300 seconds while it reads,
        /// then restores both settings before returning.
        /// </summary>
        public IQueryable<Tache> GetTachesNonTermines(DateTime? upsizeTs = null)
        {
            this.Context.AutoDetectChangesEnabled = false;
            this.Context.CommandTimeout = 300;
            // The rights service receives a factory that builds the unfinished, untracked task
            // query for a date and a selector on ServiceExecutantId. ToList runs it at once, so
            // the restored context settings do not affect the result.
            List<T> result = this.DroitsRestrictifsService.GetAuthorizedQuery(AffectationType.ExcludingAuthorizationServiceExecutantBonTravaux, upsizeTs, (date) => this.Queries(date).AsNoTracking().Where(t => t.EtatTravaux != EtatTravaux.Terminee && t.EtatTravaux != EtatTravaux.Terminee_Net), t => t.ServiceExecutantId).ToList();
            List<UtilisateurAffectationTiers> utilisateurAffectationsTiers = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.AgentDepot).ToList();
            List<UtilisateurAffectationTypePatrimoine> utilisateurAffectationsTypePatrimoine = this.UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine().ToList();
            List<UtilisateurAffectationNaturePatrimoine> utilisateurAffectationsNaturePatrimoine = this.UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine().ToList();
            // Keeps only depot-agent role assignments that are tied to an asset and have either no
            // end date or an end date later than now.
            List<BonsRoleTiers> bonsRoleTiers = this.Set<BonsRoleTiers>().AsNoTracking().Where(brt => brt.PatrimoineId != null && (RoleId)brt.RoleId == RoleId.AgentDepot && (brt.DateDeFin == null || brt.DateDeFin > DateTime.Now)).ToList();
            // Authorization flags are computed only when at least one of the three user assignment
            // lists has entries. The role assignments alone do not trigger it.
            if ((utilisateurAffectationsTiers != null && utilisateurAffectationsTiers.Count > 0) || (utilisateurAffectationsTypePatrimoine != null && utilisateurAffectationsTypePatrimoine.Count() > 0) || (utilisateurAffectationsNaturePatrimoine != null && utilisateurAffectationsNaturePatrimoine.Count() > 0))
            {
                foreach (Tache tache in result)
                {
                    if (tache.Equipements != null && tache.Equipements.Count > 0)
                    {
                        foreach (InterventionPatrimoine interventionPatrimoine in tache.Equipements)
                        {
                            if (interventionPatrimoine.Patrimoine != null)
                            {
                                // Passes all four lists for each asset linked to an equipment
                                // line. Equipment lines without an asset are skipped.
                                PatrimoineService.SetAutorise(interventionPatrimoine.Patrimoine, utilisateurAffectationsTiers, utilisateurAffectationsTypePatrimoine, utilisateurAffectationsNaturePatrimoine, bonsRoleTiers);
                            }
                        }
                    }
                }
            }

            this.Context.AutoDetectChangesEnabled = true;
            this.Context.CommandTimeout = null;
            // Wraps the in-memory list, so any further LINQ applied by callers runs in memory
            // rather than in the database.
            return result.AsQueryable();
        }

        /// <summary>
        /// Reads every Tache regardless of T, with hours, vehicle hours and attachments, untracked
        /// and not finished. It is bracketed by Initialize(false) and Initialize(true).
        /// </summary>
        public List<Tache> GetTachesNonTerminesForSynchro()
        {
            this.Context.Initialize(false);
            IQueryable<Tache> query = this.Set<Tache>()
                .Include(x => x.HeuresAgent)
                .Include(x => x.HeuresVehicule)
                .Include(x => x.PiecesJointes)
                .AsNoTracking()
                .Where(x => x.EtatTravaux != EtatTravaux.Terminee && x.EtatTravaux != EtatTravaux.Terminee_Net);
            int currentUserId = this.UtilisateursService.GetConnectedUserId();
            // The workshop restriction applies only when the connected user has that kind of
            // assignment; otherwise all unfinished tasks are returned.
            if (this.DroitsRestrictifsService.HasAffectation(AffectationType.ExcludingAuthorizationServiceExecutantBonTravaux, currentUserId))
            {
                List<int> restrictedServiceExecutantDeBonDeTravauxIds =
                    this.DroitsRestrictifsService.GetAffectations(AffectationType.ExcludingAuthorizationServiceExecutantBonTravaux, currentUserId)
                    .Select(rsebt => rsebt.AffectationId)
                    .ToList();
                // Keeps tasks whose workshop is in the user's list. For example, with ids [3, 7],
                // a task with workshop 7 stays, while tasks with workshop 5 or no workshop are
                // dropped.
                query = query.Where(x => x.ServiceExecutantId != null && restrictedServiceExecutantDeBonDeTravauxIds.Contains((int)x.ServiceExecutantId));
            }

            List<Tache> listToSend = query.ToList();
            this.Context.Initialize(true);
            return listToSend;
        }

        /// <summary>
        /// Uses base.Queries with the method's own upsizeTs instead of this.Queries, so the
        /// reference-data preloads and includes of Queries are not run for a count.
        /// </summary>
        public int GetTachesNonTerminesCount(DateTime? upsizeTs = null)
        {
            this.Context.Initialize(false);

            int count = this.DroitsRestrictifsService
                            .GetAuthorizedQuery<T>(AffectationType.ExcludingAuthorizationServiceExecutantBonTravaux, upsizeTs, (date) =>
                                base.Queries(upsizeTs).AsNoTracking().Where(t => t.EtatTravaux != EtatTravaux.Terminee && t.EtatTravaux != EtatTravaux.Terminee_Net), t => t.ServiceExecutantId)
                            .Select(x => x.Id)
                            .Count();
            this.Context.Initialize(true);
            return count;
        }

        /// <summary>
        /// After the base handling, queues one billing record for the new task. Linking it through
        /// the Tache navigation property rather than an id lets it attach to a task that has no key
        /// yet.
        /// </summary>
        public override void OnAdded(T tache)
        {
            base.OnAdded(tache);

			// Each flag is read as a bool from the application configuration parameter that the
			// overrides above map to.
			this.Set<BonsFacturation>().Add(new BonsFacturation
            {
                Tache = tache,
                FactMO = ConfigApplicationService.GetValue<bool>(FacturationMainOeuvreValeurDefautParametre),
                FactBS = ConfigApplicationService.GetValue<bool>(FacturationBSDefautParametre),
                FactDF = ConfigApplicationService.GetValue<bool>(FacturationDFDefautParametre),
                FactHV = ConfigApplicationService.GetValue<bool>(FacturationVehiculeValeurDefautParametre),
                FactLivCde = ConfigApplicationService.GetValue<bool>(FacturationLivraisonARValeurDefautParametre),
                FactLivBPE = ConfigApplicationService.GetValue<bool>(FacturationLivraisonPEValeurDefautParametre),
                FactPR = ConfigApplicationService.GetValue<bool>(FacturationPretValeurDefautParametre)
            });
        }

        /// <summary>
        /// Runs the base validation first. The defaulting applies only to added tasks; modified or
        /// deleted tasks are left unchanged here.
        /// </summary>
        public override void Validate(T t, EntityState state, ICollection<ValidationResult> validationResults)
        {
            base.Validate(t, state, validationResults);

            if (state == EntityState.Added)
            {
                if (!t.ServiceExecutantId.HasValue)
                {
                    // For example, a Voirie task without a workshop reads
                    // Taches_Voirie_ServiceExecutantId. A value of 12 is copied onto the task,
                    // while no value adds an error against ServiceExecutantId.
                    int? serviceExecutantId = ConfigUtilisateurService.GetValue<int?>(ParametresConfigUtilisateur[t.TypeTache].ServiceExecutantId);
                    if (!serviceExecutantId.HasValue)
                    {
                        // A missing default workshop is always an error, unlike activity type and
                        // nature.
                        validationResults.Add(new ValidationResult(Strings.LAtelierExecutantParDefautNEstPasDefiniDansLaConfigurationUtilisateur, new[] { t.GetPropertyName(ta => ta.ServiceExecutantId) }));
                    }
                    else
                    {
                        t.ServiceExecutantId = serviceExecutantId.Value;
                    }
                }

                if (!t.TypeActiviteId.HasValue)
                {
                    // The local named natureActiviteId holds the value of the TypeActiviteId
                    // configuration key and is copied into TypeActiviteId.
                    int? natureActiviteId = ConfigUtilisateurService.GetValue<int?>(ParametresConfigUtilisateur[t.TypeTache].TypeActiviteId);
                    if (!natureActiviteId.HasValue)
                    {
                        // With no default activity type, an error is raised only when the
                        // application makes the activity type mandatory on work orders. Otherwise
                        // the field stays empty.
                        if (ConfigApplicationService.GetValue<bool>(ParametreConfigApplication.ObligatoriteTypeActiviteSaisieBT))
                        {
                            validationResults.Add(new ValidationResult(Strings.LeTypeDActiviteParDefautNEstPasDefiniDansLaConfigurationUtilisateur, new[] { t.GetPropertyName(ta => ta.TypeActiviteId) }));
                        }
                    }
                    else
                    {
                        t.TypeActiviteId = natureActiviteId.Value;
                    }
                }

                if (!t.NatureActiviteId.HasValue)
                {
                    // The local named typeActiviteId holds the value of the NatureActiviteId
                    // configuration key and is copied into NatureActiviteId.
                    int? typeActiviteId = ConfigUtilisateurService.GetValue<int?>(ParametresConfigUtilisateur[t.TypeTache].NatureActiviteId);
                    if (!typeActiviteId.HasValue)
                    {
                        // As with the activity type, a missing default nature is an error only
                        // when the application makes it mandatory.
                        if (ConfigApplicationService.GetValue<bool>(ParametreConfigApplication.ObligatoriteNatureActiviteSaisieBT))
                        {
                            validationResults.Add(new ValidationResult(Strings.LaNatureDActiviteParDefautNEstPasDefiniDansLaConfigurationUtilisateur, new[] { t.GetPropertyName(ta => ta.NatureActiviteId) }));
                        }
                    }
                    else
                    {
                        t.NatureActiviteId = typeActiviteId.Value;
                    }
                }
            }
        }
    }
}
