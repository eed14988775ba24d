/*
 * Serves intervention requests (Intervention entities) on top of BonFacturableService: it builds
 * filtered, eagerly loaded or materialized queries, fills defaults on new requests, and hooks into
 * add, delete and validation. Most read methods call Context.Initialize(false), run their query,
 * then call Context.Initialize(true), so each result is fetched while the context is in that
 * state. The "open request" filter (sent, with works neither done nor billed) appears in four
 * methods, three of which pass it through DroitsRestrictifsService.GetAuthorizedQuery keyed on
 * TiersGestionnaireId. CreateIntervention builds an unsaved entity and relies on
 * CompleteInterventionData for defaults and the single equipment link. UpdateEquipementId later
 * keeps EquipementId, TypePatrimoine and NombreDEquipements consistent with the Equipements
 * collection.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Models.References;
using System.Runtime.ConstrainedExecution;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Billing-aware service for Intervention, also exposed through IInterventionService; the base
    /// class supplies Context, Set and Queries used throughout.
    /// </summary>
    public class InterventionsService : BonFacturableService<Intervention>, IInterventionService
    {
        /// <summary>
        /// Collaborators injected once by the constructor and never reassigned; only
        /// UtilisateursService is readable from outside the class.
        /// </summary>
        private IPatrimoineService PatrimoineService { get; set; }
        private IConfigurationUtilisateurService ConfigUtilisateurService { get; set; }
        private IConfigurationApplicationService ConfigApplicationService { get; set; }
        private IDroitsRestrictifsService DroitsRestrictifsService { get; set; }
        public IUtilisateursService UtilisateursService { get; private set; }
        private IUtilisateurAffectationTiersService UtilisateurAffectationTiersService { get; set; }
        private IUtilisateurAffectationTypePatrimoineService UtilisateurAffectationTypePatrimoineService { get; set; }
        private IUtilisateurAffectationNaturePatrimoineService UtilisateurAffectationNaturePatrimoineService { get; set; }

        /// <summary>
        /// The seven properties below each return a fixed ParametreConfigApplication key; OnAdded
        /// reads one boolean per key to seed the billing flags of a new request.
        /// </summary>
        private ParametreConfigApplication FacturationMainOeuvreValeurDefautParametre
        {
            get
            {
                return ParametreConfigApplication.FacturationMainOeuvreValeurDefaut;
            }
        }

        private ParametreConfigApplication FacturationBSDefautParametre
        {
            get
            {
                return ParametreConfigApplication.FacturationBSDefaut;
            }
        }

        private ParametreConfigApplication FacturationDFDefautParametre
        {
            get
            {
                return ParametreConfigApplication.FacturationDFDefaut;
            }
        }

        private ParametreConfigApplication FacturationVehiculeValeurDefautParametre
        {
            get
            {
                return ParametreConfigApplication.FacturationVehiculeValeurDefaut;
            }
        }

        private ParametreConfigApplication FacturationLivraisonARValeurDefautParametre
        {
            get
            {
                return ParametreConfigApplication.FacturationLivraisonARValeurDefaut;
            }
        }

        private ParametreConfigApplication FacturationLivraisonPEValeurDefautParametre
        {
            get
            {
                return ParametreConfigApplication.FacturationLivraisonPEValeurDefaut;
            }
        }

        private ParametreConfigApplication FacturationPretValeurDefautParametre
        {
            get
            {
                return ParametreConfigApplication.FacturationPretValeurDefaut;
            }
        }

        /// <summary>
        /// Each injected service is stored unchanged; dbContext goes to the base class, which
        /// exposes it as Context.
        /// </summary>
        public InterventionsService(IDbContext dbContext, IPatrimoineService patrimoineService, IConfigurationApplicationService configApplicationService,
            IConfigurationUtilisateurService configurationUtilisateurService, IDroitsRestrictifsService droitsRestrictifsService,
            IUtilisateursService utilisateursService, IUtilisateurAffectationTiersService utilisateurAffectationTiersService, 
            IUtilisateurAffectationTypePatrimoineService utilisateurAffectationTypePatrimoineService, 
            IUtilisateurAffectationNaturePatrimoineService utilisateurAffectationNaturePatrimoineService)
            : base(dbContext)
        {
            PatrimoineService = patrimoineService;
            ConfigApplicationService = configApplicationService;
            ConfigUtilisateurService = configurationUtilisateurService;
            DroitsRestrictifsService = droitsRestrictifsService;
            UtilisateursService = utilisateursService;
            UtilisateurAffectationTiersService = utilisateurAffectationTiersService;
            UtilisateurAffectationTypePatrimoineService = utilisateurAffectationTypePatrimoineService;
            UtilisateurAffectationNaturePatrimoineService = utilisateurAffectationNaturePatrimoineService;
        }

        /// <summary>
        /// Returns the open requests the current user may see by managing service, with controls
        /// and attachments loaded and each equipment's Patrimoine marked by
        /// PatrimoineService.SetAutorise. The result is an in-memory list wrapped as IQueryable, so
        /// further operators run in memory.
        /// </summary>
        public IQueryable<Intervention> GetInterventionsFromServiceGestionnaire(DateTime? upsizeTs)
        {
            // Change detection is turned off and the command timeout raised to 300 for the heavy
            // loads below; both are restored just before returning.
            Context.AutoDetectChangesEnabled = false;
            Context.CommandTimeout = 300;
            
            // GetAuthorizedQuery receives upsizeTs and hands a date to the lambda, which passes it
            // to Queries; the authorization is keyed on TiersGestionnaireId, and ToList runs the
            // eager-loading query at once.
            List<Intervention> interventions = GetEagerLoadingQuery(
                DroitsRestrictifsService.GetAuthorizedQuery<Intervention>(
                    AffectationType.ServicesGestionnaires,
                    upsizeTs, 
                    date => { 
                        return Queries(date)
                            .AsNoTracking()
                            .Where(i =>
                                i.EtatDemande == EtatDemande.Envoyee
                                && i.EtatTravaux != EtatTravaux.Realisee
                                && i.EtatTravaux != EtatTravaux.Facturee);
                    }, 
                    i => i.TiersGestionnaireId)).ToList();
                
            // The three affectation lists and the role links are read once here and reused for
            // every equipment in the loop, instead of being queried per Patrimoine.
            List<UtilisateurAffectationTiers> utilisateurAffectationsTiers = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.GestionnaireDeService).ToList();
            List<UtilisateurAffectationTypePatrimoine> utilisateurAffectationsTypePatrimoine = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine().ToList();
            List<UtilisateurAffectationNaturePatrimoine> utilisateurAffectationsNaturePatrimoine = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine().ToList();
            // Only role links that have a Patrimoine, carry the service-manager role, and are
            // still current (no end date, or an end date after now) are kept.
            List<BonsRoleTiers> bonsRoleTiers = Set<BonsRoleTiers>().AsNoTracking().Where(brt => brt.PatrimoineId != null && brt.RoleId == RoleId.GestionnaireDeService && (brt.DateDeFin == null || brt.DateDeFin > DateTime.Now)).ToList();

            // Marking is done only when at least one of the three affectation lists is non-empty;
            // with all three empty, no Patrimoine is passed to SetAutorise.
            if ((utilisateurAffectationsTiers != null && utilisateurAffectationsTiers.Count > 0) || (utilisateurAffectationsTypePatrimoine != null && utilisateurAffectationsTypePatrimoine.Count() > 0) || (utilisateurAffectationsNaturePatrimoine != null && utilisateurAffectationsNaturePatrimoine.Count() > 0))
            {
                foreach (Intervention intervention in interventions)
                {
                    if (intervention.Equipements != null && intervention.Equipements.Count > 0)
                    {
                        foreach (InterventionPatrimoine interventionPatrimoine in intervention.Equipements)
                        {
                            // Equipment links without a loaded Patrimoine are skipped.
                            if (interventionPatrimoine.Patrimoine != null)
                                PatrimoineService.SetAutorise(interventionPatrimoine.Patrimoine, utilisateurAffectationsTiers, utilisateurAffectationsTypePatrimoine, utilisateurAffectationsNaturePatrimoine, bonsRoleTiers);
						}
                    }
                }
            }

            Context.AutoDetectChangesEnabled = true;
            Context.CommandTimeout = null;
            
            return interventions.AsQueryable();
        }

        /// <summary>
        /// Returns open requests with their attachments for synchronisation, restricted to the
        /// connected user's managing services only when that user has such affectations. Example:
        /// affectation ids 3 and 7 keep requests whose TiersGestionnaireId is 3 or 7, and requests
        /// with no managing service are dropped.
        /// </summary>
        public List<Intervention> GetInterventionsFromServiceGestionnaireForSynchro()
        {
            Context.Initialize(false);

            int userId = UtilisateursService.GetConnectedUserId();
            IQueryable<Intervention> query = Set().AsNoTracking().Include(i => i.PiecesJointes).Where(i =>
                    i.EtatDemande == EtatDemande.Envoyee 
                    && i.EtatTravaux != EtatTravaux.Realisee 
                    && i.EtatTravaux != EtatTravaux.Facturee);

            if (DroitsRestrictifsService.HasAffectation(AffectationType.ServicesGestionnaires, userId))
            {
                List<int> restrictedServicesGestionnairesIds = DroitsRestrictifsService.GetAffectations(AffectationType.ServicesGestionnaires, userId).Select(rsg => rsg.AffectationId).ToList();
                // The null test comes before the cast so the (int) cast is never applied to a
                // request without a managing service.
                query = query.Where(i => i.TiersGestionnaireId != null && restrictedServicesGestionnairesIds.Contains((int)i.TiersGestionnaireId));
            }
            
            // The query runs here, before Context.Initialize(true), so the list is fetched in the
            // false state.
            List<Intervention> interventions = query.ToList();
            
            Context.Initialize(true);

            return interventions;
        }

        /// <summary>
        /// Counts the same authorized open requests that GetInterventionsFromServiceGestionnaire
        /// lists, using the same filter and upsizeTs, without loading the related data.
        /// </summary>
        public int GetInterventionsFromServiceGestionnaireCount(DateTime? upsizeTs = null)
        {
            Context.Initialize(false);
        
            int total = DroitsRestrictifsService.GetAuthorizedQuery<Intervention>(
                AffectationType.ServicesGestionnaires,
                upsizeTs,
                date => {
                    return Queries(date)
                        .AsNoTracking()
                        .Where(i =>
                            i.EtatDemande == EtatDemande.Envoyee
                            && i.EtatTravaux != EtatTravaux.Realisee
                            && i.EtatTravaux != EtatTravaux.Facturee);
                },
                i => i.TiersGestionnaireId)
                .Select(x => x.Id)
                .Count();

            Context.Initialize(true);

            return total;
        }

        /// <summary>
        /// Loads every NatureActivite row, forces a separate load of the controls of the requests'
        /// equipments, then returns the query with Equipements.Controles and PiecesJointes
        /// included; the returned query is not run here.
        /// </summary>
        public IQueryable<Intervention> GetEagerLoadingQuery(IQueryable<Intervention> query)
        {
            Set<NatureActivite>().Load();

            // On Oracle versions other than 12, the extra include of each control's own points to
            // verify is left out, and only the template points are loaded.
            if (!Context.IsOracle() || Context.IsOracle12()) // ORA-01795: maximum number of expressions in a list is 1000
                query.SelectMany(i => i.Equipements).SelectMany(ipa => ipa.Controles).Include(ic => ic.Controle.ModeleControle.PointsAVerifier).Include(ic => ic.PointsAVerifier.Select(pav => pav.PointAVerifier)).Load();
            else
                query.SelectMany(i => i.Equipements).SelectMany(ipa => ipa.Controles).Include(ic => ic.Controle.ModeleControle.PointsAVerifier).Load();

            return query.Include(i => i.Equipements.Select(ipa => ipa.Controles))
                .Include(i => i.PiecesJointes);
        }

        /// <summary>
        /// Runs after the base add handling: it may promote the request state, stamps the decision
        /// date with the current time, and adds a billing row tied to the request.
        /// </summary>
        public override void OnAdded(Intervention intervention)
		{
			base.OnAdded(intervention);

			// Changement de l'état de la demande seulement si la valeur de l'état de la demande protocole est oui
			if (intervention.EtatDemande == EtatDemande.Protocole && ConfigUtilisateurService.GetValue<bool>(ParametreConfigUtilisateur.ValideDemandeSansProtocole) == false)
				intervention.EtatDemande = EtatDemande.Envoyee;

            // The decision date is set unconditionally, so any value set by the caller is
            // overwritten with the add time.
            intervention.DateDeLaDecision = DateTime.Now;

            // One BonsFacturation per added request; each Fact flag is the application-level
            // default for its billing category, read when the request is added.
            Set<BonsFacturation>().Add(new BonsFacturation
            {
                Intervention = intervention,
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
        /// The billing row's link to its request is optional: loaded here, the context clears that
        /// link when the request is deleted, and the row stays.
        /// </summary>
        public override void OnDeleted(Intervention intervention)
        {
            base.OnDeleted(intervention);
            // The rows are only loaded here; nothing is removed from the BonsFacturation set.
            Set<BonsFacturation>().Where(bf => bf.InterventionId == intervention.Id).Load();
        }

		/// <summary>
		/// Reconciles the single-equipment fields with the tracked Equipements collection; changes
		/// stay in the context for a later save. Example: EquipementId null and one link to
		/// Patrimoine 42 gives EquipementId 42, NombreDEquipements 1 and that Patrimoine's
		/// TypePatrimoine; with two links nothing changes.
		/// </summary>
		public void UpdateEquipementId(int interventionId)
		{
            // Read through Set() with tracking, so the edits below are seen by the context; an
            // unknown id does nothing.
            Intervention intervention = Set().FirstOrDefault(i => i.Id == interventionId);

            if (intervention != null)
            {
                if (intervention.EquipementId == null)
                {
                    if (intervention.Equipements != null)
                    {
                        int equipementsCount = intervention.Equipements.Count();

                        if (equipementsCount == 1)
                        {
                            InterventionPatrimoine interventionPatrimoine = intervention.Equipements.First();
                            // EquipementId is copied before the Patrimoine check, so the removal
                            // branch below must reset it again through ClearEquipementId.
                            intervention.EquipementId = interventionPatrimoine.PatrimoineId;

                            // A link whose Patrimoine is not loaded is deleted from the set and
                            // the collection, and the single-equipment fields are reset.
                            if (interventionPatrimoine.Patrimoine == null)
                            {
                                Set<InterventionPatrimoine>().Remove(interventionPatrimoine);
                                intervention.Equipements.Clear();
                                ClearEquipementId(intervention);
                            }
                            else
                            {
                                intervention.NombreDEquipements = equipementsCount;
                                intervention.TypePatrimoine = interventionPatrimoine.Patrimoine.TypePatrimoine;
                            }
                        }
                    }
                }
                else
                {
                    // An EquipementId with no remaining links is cleared, keeping EquipementId
                    // null whenever Equipements is empty.
                    if (intervention.Equipements == null || intervention.Equipements.Any() == false)
                        ClearEquipementId(intervention);
                }
            }
        }

        /// <summary>
        /// Resets the three single-equipment fields together; NombreDEquipements goes to 0, not 1.
        /// </summary>
        private void ClearEquipementId(Intervention intervention)
        {
            intervention.EquipementId = null;
            intervention.TypePatrimoine = null;
            intervention.NombreDEquipements = 0;
        }

		/// <summary>
		/// Fills missing requester, managing service and activity nature from the user's
		/// configuration, and adds a ValidationResult for the affected property when no default is
		/// configured. Example: TiersDemandeurId null with a default of 12 sets it to 12; with no
		/// default, an error is added on TiersDemandeurId.
		/// </summary>
		public override void Validate(Intervention intervention, EntityState state, ICollection<ValidationResult> validationResults)
        {
            // For the fixed account name checked here, the method returns before base validation
            // and before any default is filled.
            if (UtilisateursService.CurrentPrincipal.Identity.Name == "DalrozoAdmin")
                return;

			base.Validate(intervention, state, validationResults);

			// A missing requester is always an error when the user has no default, unlike the two
			// checks below, which report only when an application parameter asks for it.
			if (intervention.TiersDemandeurId == null)
            {
                int? tiersDemandeurId = ConfigUtilisateurService.GetValue<int?>(ParametreConfigUtilisateur.TiersDemandeurParDefaut);
                
                if (tiersDemandeurId == null)
                    validationResults.Add(new ValidationResult(Strings.LeServiceDemandeurParDefautNEstPasDefiniDansLaConfigurationUtilisateur, new[] { intervention.GetPropertyName(i => i.TiersDemandeurId) }));
                else
                    intervention.TiersDemandeurId = (int)tiersDemandeurId;
            }

            if (intervention.TiersGestionnaireId == null)
            {
                int? tiersGestionnaireId = ConfigUtilisateurService.GetValue<int?>(ParametreConfigUtilisateur.TiersGestionnaireParDefaut);

                if (tiersGestionnaireId == null)
                {
                    // With the parameter false, a request without a managing service passes
                    // validation with TiersGestionnaireId still null.
                    bool controleTiersGestionnairePresentConfigUtilisateur = ConfigApplicationService.GetValue<bool>(ParametreConfigApplication.FicheInterventionControleTiersGestionnairePresentConfigUtilisateur);

                    if (controleTiersGestionnairePresentConfigUtilisateur == true)
                        validationResults.Add(new ValidationResult(Strings.LeServiceGestionnaireParDefautNEstPasDefiniDansLaConfigurationUtilisateur, new[] { intervention.GetPropertyName(i => i.TiersGestionnaireId) }));
                }
                else
                    intervention.TiersGestionnaireId = (int)tiersGestionnaireId;
            }

			if (intervention.NatureActiviteId == null)
			{
                int? natureActiviteId = ConfigUtilisateurService.GetValue<int?>(ParametreConfigUtilisateur.NatureActiviteParDefaut);

                if (natureActiviteId == null)
                {
					// Same rule as the managing service: without a user default, the error is
					// added only when this application parameter is true.
					bool controleNatureActivitePresentConfigUtilisateur = ConfigApplicationService.GetValue<bool>(ParametreConfigApplication.FicheInterventionControleNatureActivitePresentConfigUtilisateur);
		
                    if (controleNatureActivitePresentConfigUtilisateur == true)
					    validationResults.Add(new ValidationResult(Strings.LaNatureDActiviteParDefautNEstPasDefiniDansLaConfigurationUtilisateur, new[] { intervention.GetPropertyName(i => i.NatureActiviteId) }));
				}
                else
                    intervention.NatureActiviteId = (int)natureActiviteId;
			}
		}

        /// <summary>
        /// Returns every request with its Equipements, fetched by ToList between the two Initialize
        /// calls and handed back as an in-memory IQueryable.
        /// </summary>
        public IQueryable<Intervention> GetInterventionsLightList()
        {
            Context.Initialize(false);

            IQueryable<Intervention> results = Queries().Include(i => i.Equipements).ToList().AsQueryable();
         
            Context.Initialize(true);

            return results;
        }

        /// <summary>
        /// Same as GetInterventionsLightList but without the Equipements include.
        /// </summary>
        public IQueryable<Intervention> GetInterventionsSimpleList()
        {
            Context.Initialize(false);

            IQueryable<Intervention> results = Queries().ToList().AsQueryable();

            Context.Initialize(true);

            return results;
        }

        /// <summary>
        /// Returns the request with its Equipements, or null when the id does not exist.
        /// </summary>
        public Intervention GetInterventionLightById(int id)
        {
            Context.Initialize(false);

            Intervention result = Queries().Include(i => i.Equipements).FirstOrDefault(i => i.Id == id);

            Context.Initialize(true);

            return result;
        }

        /// <summary>
        /// Returns the request without related collections, or null when the id does not exist.
        /// </summary>
        public Intervention GetInterventionSimpleById(int id)
        {
            Context.Initialize(false);

            Intervention result = Queries().FirstOrDefault(i => i.Id == id);

            Context.Initialize(true);

            return result;
        }

        /// <summary>
        /// Search with optional criteria: each supplied value adds an AND filter, and null or empty
        /// values are ignored. Text equality is case-insensitive through ToUpper on both sides,
        /// e.g. "ab" matches "AB"; the LibelleComplet criterion is a substring match instead. Date
        /// bounds are inclusive. The result is materialized and returned as an in-memory
        /// IQueryable.
        /// </summary>
        public IQueryable<Intervention> GetByCriteres(string numeroIntervention, DateTime? dateDemandeDebut, DateTime? dateDemandeFin,
			int? codeEtatDemande, int? codeEtatTravaux, int? natureActiviteId, int? tiersDemandeurId, int? tiersGestionnaireId,
			int? patrimoineId, int? typePatrimoineId, int? naturePatrimoineId, string numeroPatrimoine1, string numeroPatrimoine2,
            string codeSIGPatrimoine, string libelleCompletPatrimoine, int? quartierId, int? secteurId)
        {
			Context.Initialize(false);

            var query = Queries().Include(i => i.Equipements);

			// The Numero filter is an exact match, not a prefix or substring.
			if (string.IsNullOrEmpty(numeroIntervention) == false)
                query = query.Where(i => i.Numero != null && i.Numero.ToUpper() == numeroIntervention.ToUpper());

            if (dateDemandeDebut.HasValue)
                query = query.Where(i => i.DateDeLaDemande >= dateDemandeDebut);

            if (dateDemandeFin.HasValue)
                query = query.Where(i => i.DateDeLaDemande <= dateDemandeFin);

            if (codeEtatDemande.HasValue)
                query = query.Where(i => (int)i.EtatDemande == codeEtatDemande);

            if (codeEtatTravaux.HasValue)
                query = query.Where(i => (int)i.EtatTravaux == codeEtatTravaux);

            if (natureActiviteId.HasValue)
                query = query.Where(i => i.NatureActiviteId != null && (int)i.NatureActiviteId == natureActiviteId);

            if (tiersDemandeurId.HasValue)
                query = query.Where(i => i.TiersDemandeurId != null && (int)i.TiersDemandeurId == tiersDemandeurId);

            if (tiersGestionnaireId.HasValue)
                query = query.Where(i => i.TiersGestionnaireId != null && (int)i.TiersGestionnaireId == tiersGestionnaireId);

            // si le Patrimoine est renseigne, pas de verification sur les autres champs de l'equipement
            if (patrimoineId.HasValue)
                query = query.Where(i => (i.EquipementId != null && (int)i.EquipementId == patrimoineId) || (i.Equipements.FirstOrDefault(eq => eq.PatrimoineId == (int)patrimoineId) != null));
            else
            {
                // Type Patrimoine peut-etre renseigne sur Intervention
                if (typePatrimoineId.HasValue)
                    query = query.Where(i => i.TypePatrimoine != null && i.TypePatrimoine == (TypePatrimoine)typePatrimoineId);
                else if (naturePatrimoineId.HasValue)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => eq.Patrimoine.NaturePatrimoineId != null && eq.Patrimoine.NaturePatrimoineId == (int)naturePatrimoineId) != null);

                // Les autres champs  
                if (string.IsNullOrEmpty(numeroPatrimoine1) == false)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => eq.Patrimoine.NumeroPatrimoine1 != null && eq.Patrimoine.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper()) != null);

                // Each equipment criterion is tested separately over Equipements, so different
                // equipments of the same request may satisfy different criteria.
                if (string.IsNullOrEmpty(numeroPatrimoine2) == false)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => eq.Patrimoine.NumeroPatrimoine2 != null && eq.Patrimoine.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper()) != null);

                // Type Batiment
                if (string.IsNullOrEmpty(codeSIGPatrimoine) == false)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => (eq.Patrimoine is Models.Patrimoine.Batiment && ((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 107 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null) || (eq.Patrimoine is Models.Patrimoine.EspaceVert && ((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 203 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null) || (eq.Patrimoine is Models.Patrimoine.Voirie && ((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 304 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null)) != null);

                // Toutes les caracteristiques indiquées ET le Libelle Complet
                if (string.IsNullOrEmpty(libelleCompletPatrimoine) == false)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => eq.Patrimoine.LibelleComplet != null && eq.Patrimoine.LibelleComplet.ToUpper().Contains(libelleCompletPatrimoine.ToUpper())) != null);

                // Classifications du Patrimoine
                if (quartierId.HasValue)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => (eq.Patrimoine as PatrimoineEquipement).Classifications.FirstOrDefault(pcl => pcl.ClassificationId == (int)quartierId) != null) != null);
                
                // Quartier and secteur are both matched on ClassificationId; when both are given,
                // the request needs equipments carrying each classification.
                if (secteurId.HasValue)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => (eq.Patrimoine as PatrimoineEquipement).Classifications.FirstOrDefault(pcl => pcl.ClassificationId == (int)secteurId) != null) != null);
            }
            
			// The query runs here, before Context.Initialize(true); later operators on the
			// returned value work on the fetched list.
			query = query.ToList().AsQueryable();

			Context.Initialize(true);

			return query;
		}

        /// <summary>
        /// Same criteria and precedence as GetByCriteres (patrimoineId over every equipment filter,
        /// typePatrimoineId over naturePatrimoineId), but without including Equipements in the
        /// results; the equipment filters still run in the database query.
        /// </summary>
        public IQueryable<Intervention> GetInterventionsSimpleByCriteres(string numeroIntervention, DateTime? dateDemandeDebut, DateTime? dateDemandeFin, int? codeEtatDemande, int? codeEtatTravaux,
            int? natureActiviteId, int? tiersDemandeurId, int? tiersGestionnaireId, int? patrimoineId, int? typePatrimoineId, int? naturePatrimoineId,
            string numeroPatrimoine1, string numeroPatrimoine2, string codeSIGPatrimoine, string libelleCompletPatrimoine, int? quartierId, int? secteurId)
        {
            Context.Initialize(false);

            var query = Queries();
                        
            // Exact, case-insensitive match on Numero; empty input adds no filter.
            if (string.IsNullOrEmpty(numeroIntervention) == false)
                query = query.Where(i => i.Numero != null && i.Numero.ToUpper() == numeroIntervention.ToUpper());

            if (dateDemandeDebut.HasValue)
                query = query.Where(i => i.DateDeLaDemande >= dateDemandeDebut);

            if (dateDemandeFin.HasValue)
                query = query.Where(i => i.DateDeLaDemande <= dateDemandeFin);

            if (codeEtatDemande.HasValue)
                query = query.Where(i => (int)i.EtatDemande == codeEtatDemande);

            if (codeEtatTravaux.HasValue)
                query = query.Where(i => (int)i.EtatTravaux == codeEtatTravaux);

            if (natureActiviteId.HasValue)
                query = query.Where(i => i.NatureActiviteId != null && (int)i.NatureActiviteId == natureActiviteId);

            if (tiersDemandeurId.HasValue)
                query = query.Where(i => i.TiersDemandeurId != null && (int)i.TiersDemandeurId == tiersDemandeurId);

            if (tiersGestionnaireId.HasValue)
                query = query.Where(i => i.TiersGestionnaireId != null && (int)i.TiersGestionnaireId == tiersGestionnaireId);

            // si le Patrimoine est renseigne, pas de verification sur les autres champs de l'equipement
            if (patrimoineId.HasValue)
                query = query.Where(i => (i.EquipementId != null && (int)i.EquipementId == patrimoineId) || (i.Equipements.FirstOrDefault(eq => eq.PatrimoineId == (int)patrimoineId) != null));
            else
            {
                // Type Patrimoine peut-etre renseigne sur Intervention
                if (typePatrimoineId.HasValue)
                    query = query.Where(i => i.TypePatrimoine != null && i.TypePatrimoine == (TypePatrimoine)typePatrimoineId);
                else if (naturePatrimoineId.HasValue)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => eq.Patrimoine.NaturePatrimoineId != null && eq.Patrimoine.NaturePatrimoineId == (int)naturePatrimoineId) != null);

                // Les autres champs
                if (string.IsNullOrEmpty(numeroPatrimoine1) == false)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => eq.Patrimoine.NumeroPatrimoine1 != null && eq.Patrimoine.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper()) != null);

                // Case-insensitive exact match on the second patrimony number of any equipment.
                if (string.IsNullOrEmpty(numeroPatrimoine2) == false)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => eq.Patrimoine.NumeroPatrimoine2 != null && eq.Patrimoine.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper()) != null);

                // The characteristic id tested depends on the equipment's kind (Batiment,
                // EspaceVert or Voirie); equipments of any other kind never match this criterion.
                if (string.IsNullOrEmpty(codeSIGPatrimoine) == false)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => (eq.Patrimoine is Models.Patrimoine.Batiment && ((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 107 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null) || (eq.Patrimoine is Models.Patrimoine.EspaceVert && ((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 203 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null) || (eq.Patrimoine is Models.Patrimoine.Voirie && ((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 304 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null)) != null);

                // Case-insensitive substring match on the full label of any equipment.
                if (string.IsNullOrEmpty(libelleCompletPatrimoine) == false)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => eq.Patrimoine.LibelleComplet != null && eq.Patrimoine.LibelleComplet.ToUpper().Contains(libelleCompletPatrimoine.ToUpper())) != null);

                // Classifications du Patrimoine
                if (quartierId.HasValue)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => (eq.Patrimoine as PatrimoineEquipement).Classifications.FirstOrDefault(pcl => pcl.ClassificationId == (int)quartierId) != null) != null);

                // Matches any equipment carrying this classification id, tested independently of
                // the quartier filter above.
                if (secteurId.HasValue)
                    query = query.Where(i => i.Equipements.FirstOrDefault(eq => (eq.Patrimoine as PatrimoineEquipement).Classifications.FirstOrDefault(pcl => pcl.ClassificationId == (int)secteurId) != null) != null);
            }

            // Runs the query before Context.Initialize(true), like GetByCriteres.
            query = query.ToList().AsQueryable();

            Context.Initialize(true);

            return query;
        }

        /// <summary>
        /// Overwrites the request's dates, flags and amounts with creation defaults, then, when
        /// EquipementId names an existing Patrimoine, replaces Equipements with one fully filled
        /// link. If no Patrimoine is found, Equipements and TypePatrimoine are left as they were.
        /// </summary>
        public void CompleteInterventionData(Intervention intervention)
        {
            intervention.DateDeLaDemande = DateTime.Now;
            intervention.DemandeParMessagerie = false;
            intervention.EditerAccuseReception = false;

            // Unlike OnAdded, the Protocole state is promoted here without reading any
            // configuration.
            if (intervention.EtatDemande == EtatDemande.Protocole)
                intervention.EtatDemande = EtatDemande.Envoyee;

            intervention.EtatDevis = EtatDevis.NonEtabli;
            intervention.InterventionPermanente = false;
            intervention.MontantEstimeFournitures = 0;
            intervention.MontantEstimeHeuresVehicule = 0;
            intervention.MontantEstimeMainDOeuvre = 0;
            intervention.MontantEstimePrestations = 0;
            intervention.MontantEstimePrets = 0;
            intervention.MontantFournitures = 0;
            intervention.MontantHeuresVehicule = 0;
            intervention.MontantMainDOeuvre = 0;
            intervention.MontantPrestations = 0;
            intervention.MontantPrets = 0;
            // Set to 1 even when EquipementId is null and no link is built.
            intervention.NombreDEquipements = 1;
            intervention.SuiviDemande = false;
            intervention.TravauxImperatifs = false;
            
            if (intervention.EquipementId != null)
            {
                // Recuperation du patrimoine dans TOUS les cas  : Patrimoine i.Equipements est parfois forcée et sans entité dans la relation
                Context.Initialize(false);

				// Affectations and BonsRoleTiers are included because the current affectation and
				// the owner and service tiers are picked from them below.
				Models.Patrimoine.Patrimoine patrimoine = Set<Models.Patrimoine.Patrimoine>()
                    .Include(e => e.Affectations)
                    .Include(e => e.BonsRoleTiers)
                    .FirstOrDefault(e => e.Id == intervention.EquipementId);

				Context.Initialize(true);

				if (patrimoine != null)
                {
                    intervention.TypePatrimoine = patrimoine.TypePatrimoine;
                    // Any existing Equipements collection is replaced, not appended to, so the
                    // request ends with exactly one link.
                    intervention.Equipements = new List<InterventionPatrimoine>();
                    InterventionPatrimoine interventionPatrimoine = new InterventionPatrimoine();
                    interventionPatrimoine.InterventionId = intervention.Id;
                    interventionPatrimoine.PatrimoineId = (int)intervention.EquipementId;
                    interventionPatrimoine.Patrimoine = patrimoine;

                    // The first affectation that has started and has not ended (no end date, or an
                    // end date not before now) is used; without one, the affectation fields stay
                    // unset.
                    PatrimoineAffectation patrimoineAffectation = patrimoine.Affectations.FirstOrDefault(paf =>paf.DateDebut <= DateTime.Now && (paf.DateFin == null || paf.DateFin >= DateTime.Now));
                    if(patrimoineAffectation!=null)
                    {
                    	interventionPatrimoine.PatrimoineAffectationId = patrimoineAffectation.Id;
                    	interventionPatrimoine.PatrimoineAffectation = patrimoineAffectation;
                    }

                    // colonne proprietaire patrimoine première relation avec le type 600
                    interventionPatrimoine.ProprietaireBudgetPatrimoineId = patrimoine.ProprietaireBudgetId;
                    BonsRoleTiers brtProprietaire = patrimoine.BonsRoleTiers.FirstOrDefault(brt => brt.RoleId == RoleId.Proprietaire);
                    if (brtProprietaire != null) interventionPatrimoine.ProprietairePatrimoineId = brtProprietaire.TiersId; // colonne proprietaire patrimoine première relation avec le type 600
                    // The single link takes the whole share, so the repartition is 1.
                    interventionPatrimoine.Repartition = 1;

                    // The first Service role link supplies the service tiers; without one,
                    // ServicePatrimoineId stays unset.
                    BonsRoleTiers brtService = patrimoine.BonsRoleTiers.FirstOrDefault(brt => brt.RoleId == RoleId.Service);
                    if (brtService != null) interventionPatrimoine.ServicePatrimoineId = brtService.TiersId; 

					intervention.Equipements.Add(interventionPatrimoine);
				}
            }
        }

        /// <summary>
        /// Builds an unsaved request for one equipment: optional arguments are copied only when
        /// non-null (strings only when non-empty), then CompleteInterventionData applies defaults
        /// and builds the equipment link.
        /// </summary>
        public Intervention CreateIntervention(int equipementId, int? natureActiviteId = null, int? etatDemande = null, int? etatTravaux = null,
            int? tiersDemandeurId = null, int? tiersGestionnaireId = null, string objet = null, string description = null, string lieu = null, Decimal? coordonneeX = null, Decimal? coordonneeY = null)
        {
            Intervention intervention = new Intervention();
            intervention.EquipementId = equipementId;

            if (natureActiviteId != null)
                intervention.NatureActiviteId = (int)natureActiviteId;

            // The int code is narrowed to short before the enum cast.
            if (etatDemande != null)
                intervention.EtatDemande = (EtatDemande)(short)etatDemande;

            if (etatTravaux != null)
                intervention.EtatTravaux = (EtatTravaux)(short)etatTravaux;

            if (tiersDemandeurId != null)
                intervention.TiersDemandeurId = (int)tiersDemandeurId;

            if (tiersGestionnaireId != null)
                intervention.TiersGestionnaireId = (int)tiersGestionnaireId;

            if (string.IsNullOrEmpty(objet) == false)
                intervention.Objet = objet;

            if (string.IsNullOrEmpty(description) == false)
                intervention.Description = description;

            if (string.IsNullOrEmpty(lieu) == false)
                intervention.Lieu = lieu;

            if (coordonneeX != null)
                intervention.CoordonneeX = (Decimal)coordonneeX;

            if (coordonneeY != null)
                intervention.CoordonneeY = (Decimal)coordonneeY;

            // Runs after the caller's values are set, so a Protocole state passed in ends as
            // Envoyee, and all amounts, flags and DateDeLaDemande are overwritten by the defaults.
            CompleteInterventionData(intervention);
          
            return intervention;
        }

        /// <summary>
        /// Returns the open requests authorized by managing service with no upsizeTs restriction;
        /// the lambda calls Queries without a date.
        /// </summary>
        public IQueryable<Intervention> GetInterventionsFromServiceGestionnaireForDalrozoDb()
        {
            Context.Initialize(false);

            return DroitsRestrictifsService.GetAuthorizedQuery<Intervention>(
                AffectationType.ServicesGestionnaires,
                null,
                date => {
                    return Queries()
                        .AsNoTracking()
                        .Where(i => 
                            i.EtatDemande == EtatDemande.Envoyee 
                            && i.EtatTravaux != EtatTravaux.Realisee 
                            && i.EtatTravaux != EtatTravaux.Facturee);
                },
                i => i.TiersGestionnaireId)
                    .AsQueryable();
        }
    }
}
