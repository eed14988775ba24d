/*
 * Manages repair orders for the vehicle fleet on top of the hours-and-billing base service. It
 * fills in defaults when an order is added, checks its activity nature and prime contractor on
 * validation, and lists the orders that are still open. When an order is added, the hook also
 * creates its billing row, with flags read from application settings, and looks up the vehicle's
 * contact party. The three list methods share one rule for an open order: approved, and neither
 * cancelled nor finished. Each also limits the results to the executing services the user is
 * assigned to.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Services.Ressources;
using Dalrozo.Data.Models;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Utils;
using System.Data;
using Dalrozo.Data.Services.References;
using System.Data.Entity.Validation;
using Dalrozo;
using Dalrozo.Data.Models.References;
using System.Web.UI;

namespace Dalrozo.Data.Services.ParcAuto
{
    using Models.Patrimoine;
    using System.Web.Security;


    /// <summary>
    /// Repair-order service whose add and validate hooks and open-order queries all read the user
    /// and application configuration services passed to the constructor.
    /// </summary>
    public class OrdresDeReparationService : BonHeuresService<OrdreDeReparation>, IOrdresDeReparationService
    {
        public OrdresDeReparationService(IDbContext dbContext, IDroitsRestrictifsService droitsRestrictifsService, IPatrimoineService patrimoineService, IConfigurationUtilisateurService configurationUtilisateurService, IConfigurationApplicationService configurationApplicationService, IUtilisateursService utilisateursService, IVehiculesService vehiculesService, IBonsRoleTiersService bonsRoleTiersService) : base(dbContext)
        {
            DroitsRestrictifsService = droitsRestrictifsService;
            ConfigurationUtilisateurService = configurationUtilisateurService;
            UtilisateursService = utilisateursService;
            ConfigurationApplicationService = configurationApplicationService;
            VehiculesService = vehiculesService;
            BonsRoleTiersService = bonsRoleTiersService;
        }

        #region Services and repos

        private Configuration.IDroitsRestrictifsService DroitsRestrictifsService { get; set; }
        private Configuration.IConfigurationUtilisateurService ConfigurationUtilisateurService { get; set; }
        private IBonsRoleTiersService BonsRoleTiersService { get; set; }
        public IUtilisateursService UtilisateursService { get; private set; }
        private Configuration.IConfigurationApplicationService ConfigurationApplicationService { get; set; }
        private IVehiculesService VehiculesService { get; set; }
        #endregion

        /// <summary>
        /// These overrides point the base class's generic billing-default keys at the repair-order
        /// specific settings, so the same base logic reads repair-order values.
        /// </summary>
        public override ParametreConfigApplication FacturationMainOeuvreValeurDefautParametre { get { return ParametreConfigApplication.OrdresDeReparationFactMainOeuvreValeurDefaut; } }
        public override ParametreConfigApplication FacturationBSDefautParametre { get { return ParametreConfigApplication.OrdresDeReparationFactBSDefaut; } }
        public override ParametreConfigApplication FacturationDFDefautParametre { get { return ParametreConfigApplication.OrdresDeReparationFactDFDefaut; } }
        public override ParametreConfigApplication FacturationVehiculeValeurDefautParametre { get { return ParametreConfigApplication.OrdresDeReparationFactVehiculeValeurDefaut; } }
        public override ParametreConfigApplication FacturationLivraisonARValeurDefautParametre { get { return ParametreConfigApplication.OrdresDeReparationFactLivraisonARValeurDefaut; } }
        public override ParametreConfigApplication FacturationLivraisonPEValeurDefautParametre { get { return ParametreConfigApplication.OrdresDeReparationFactLivraisonPEValeurDefaut; } }
        public override ParametreConfigApplication FacturationPretValeurDefautParametre { get { return ParametreConfigApplication.OrdresDeReparationFactPretValeurDefaut; } }


        #region Election_Editer

        /// <summary>
        /// Fills in missing fields on a new order from its vehicle and the configuration, then adds
        /// its billing row; fields the caller already set are kept.
        /// </summary>
        public override void OnAdded(OrdreDeReparation orv)
        {
            base.OnAdded(orv);

            // An order left in the Aucun state is approved at once when the user's settings do not
            // require approval for requests; otherwise it keeps its state.
            if (orv.EtatDemande == EtatDemande.Aucun && !ConfigurationUtilisateurService.GetValue<bool>(ParametreConfigUtilisateur.DemandesAvecValidation))
            {
                orv.EtatDemande = EtatDemande.Accorde;
            }

            // Zero means no assignment was given, so the vehicle's current assignment is copied in
            // when one exists.
            if (orv.PatrimoineAffectationId == 0 && orv.Vehicule != null && orv.Vehicule.AffectationCourante != null)
            {
                orv.PatrimoineAffectationId = orv.Vehicule.AffectationCourante.Id;
            }

            if (orv.CodeTiersProprietaireDuPatrimoine == null && orv.Vehicule != null &&
                orv.Vehicule.CollectiviteDAffectation != null)
            {
                orv.CodeTiersProprietaireDuPatrimoine = orv.Vehicule.CollectiviteDAffectation.TiersId;
            }

            if (orv.CodeTiersServiceDuPatrimoine == null && orv.Vehicule != null && orv.Vehicule.ServiceDAffectation != null)
            {
                orv.CodeTiersServiceDuPatrimoine = orv.Vehicule.ServiceDAffectation.TiersId;
            }

            if (orv.DateEntree == null)
            {
                orv.DateEntree = DateTime.Now;
            }

            if (orv.DateProgrammee == null)
            {
                orv.DateProgrammee = DateTime.Now;
            }

            // The vehicle-available flag is set to true on every new order, whatever the caller
            // passed.
            orv.fVehDispo = true;

            // The billing row is linked through the navigation property rather than an id, so it
            // is saved with the order in the same unit of work even before the order has a
            // database key.
            Set<BonsFacturation>().Add(new BonsFacturation
            {
                OrdreDeReparation = orv,
                FactMO = ConfigurationApplicationService.GetValue<bool>(FacturationMainOeuvreValeurDefautParametre),
                FactBS = ConfigurationApplicationService.GetValue<bool>(FacturationBSDefautParametre),
                FactDF = ConfigurationApplicationService.GetValue<bool>(FacturationDFDefautParametre),
                FactHV = ConfigurationApplicationService.GetValue<bool>(FacturationVehiculeValeurDefautParametre),
                FactLivCde = ConfigurationApplicationService.GetValue<bool>(FacturationLivraisonARValeurDefautParametre),
                FactLivBPE = ConfigurationApplicationService.GetValue<bool>(FacturationLivraisonPEValeurDefautParametre)
            });

            // Runs only when the setting is on and a positive role id is configured; zero or a
            // negative value turns the contact lookup off.
            if (ConfigurationApplicationService.GetValue<bool>(ParametreConfigApplication.ATLPADroitACES) && ConfigurationApplicationService.GetValue<int>(ParametreConfigApplication.ATLPARoleTiersContactAuto) > 0)
            {
                int roleid = ConfigurationApplicationService.GetValue<int>(ParametreConfigApplication.ATLPARoleTiersContactAuto);
                // The lookup compares PatrimoineId with the vehicle id and takes the first match
                // without tracking it. For example, with role 3, a row for this vehicle with
                // RoleId 3 supplies TiersContactId. If nothing matches, or the match has no tiers,
                // the contact stays unchanged.
                BonsRoleTiers bonRoleTiers = BonsRoleTiersService.Queries()
                    .AsNoTracking()
                    .FirstOrDefault(brt => brt.PatrimoineId != null && brt.PatrimoineId == orv.VehiculeId && brt.RoleId == (RoleId)roleid);
                if (bonRoleTiers != null)
                {
                    int? tid = bonRoleTiers.TiersId;
                    if (tid != null)
                        orv.TiersContactId = (int)tid;
                }
            }
            
        }

        /// <summary>
        /// Updates go through the shared OnModified path with the Modified state, so any logic
        /// added there runs on update too.
        /// </summary>
        public override void OnUpdated(OrdreDeReparation entity)
        {
            OnModified(EntityState.Modified, entity);
        }

        protected override void OnModified(EntityState entityState, OrdreDeReparation entity)
        {
            base.OnModified(entityState, entity);
        }

        public override void Validate(OrdreDeReparation orv, EntityState state, ICollection<ValidationResult> validationResults)
        {
            // The account named "DalrozoAdmin" skips all validation, including the base checks
            // and the defaulting of nature and maître d'oeuvre below.
            if (UtilisateursService.CurrentPrincipal.Identity.Name == "DalrozoAdmin")
                return;

            // The base checks run before the defaults below, so a nature or contractor filled in
            // here is not seen by them.
            base.Validate(orv, state, validationResults);

            // Three outcomes when no nature is set. If the user has a default, it is copied in. If
            // there is no default and the application requires a nature, an error is attached to
            // NatureActiviteId. If there is no default and none is required, the field stays null.
            if (orv.NatureActiviteId == null)
            {
                var natureActiviteParDefaut = ConfigurationUtilisateurService.GetValue<int?>(ParametreConfigUtilisateur.OrdreDeReparationNatureActiviteId);

                if (natureActiviteParDefaut == null && ConfigurationApplicationService.GetValue<bool>(ParametreConfigApplication.OrdreDeReparationControlerNatureActiviteIdNonVide))
                {
                    validationResults.Add(new ValidationResult(Strings.LaNatureDActiviteParDefautNEstPasDefiniDansLaConfigurationUtilisateur, new[] { orv.GetPropertyName(i => i.NatureActiviteId) }));
                }
                else if (natureActiviteParDefaut != null)
                {
                    orv.NatureActiviteId = natureActiviteParDefaut.Value;
                }
            }

            // A missing prime contractor is filled from the user's default when one exists; with
            // no default it stays null and no error is raised.
            if (orv.MaitreDOeuvreId == null)
            {
                var maitreDOeuvreParDefaut = ConfigurationUtilisateurService.GetValue<int?>(ParametreConfigUtilisateur.OrdreDeReparationMaitreDOeuvreId);
                if (maitreDOeuvreParDefaut != null)
                {
                    orv.MaitreDOeuvreId = maitreDOeuvreParDefaut.Value;
                }
            }
        }

        /// <summary>
        /// Gives the base class the predicate that finds this order's billing rows by order id.
        /// </summary>
        protected override System.Linq.Expressions.Expression<Func<BonsFacturation, bool>> GetBonsFacturationWhere(OrdreDeReparation entity)
        {
            return bf => bf.OrdreDeReparationId == entity.Id;
        }
        #endregion

        #region MEL_Editer

        /// <summary>
        /// Returns the open orders the user may see, with their vehicles, controls, attachments and
        /// hours loaded into the context. The optional timestamp is passed to Queries.
        /// </summary>
        public IQueryable<OrdreDeReparation> GetOrdresDeReparationNonTermines(DateTime? upsizeTs = null)
        {

            // The eager loads below can be large, so the command timeout is raised to 300 seconds
            // and set back to null before returning.
            Context.CommandTimeout = 300;

            var query = Queries(upsizeTs).Where(or => or.EtatDemande == EtatDemande.Accorde && or.EtatTravaux != EtatTravaux.Annule && or.EtatTravaux != EtatTravaux.Termine);

            // Only non-Oracle databases and Oracle 12 get the deeper includes, such as control
            // checkpoints and agent details. Older Oracle versions get the shorter include chains
            // in the else branches.
            if (!Context.IsOracle() || Context.IsOracle12())
            {
                // This statement only loads the controls and their models into the context; its
                // result is not kept, and the later query finds them already loaded.
                query.SelectMany(or => or.Vehicules).SelectMany(ipa => ipa.Controles).Include(or => or.Controle.ModeleControle.PointsAVerifier).Include(ic => ic.PointsAVerifier.Select(pav => pav.PointAVerifier)).Load();
            }
            else
            {
                query.SelectMany(or => or.Vehicules).SelectMany(ipa => ipa.Controles).Include(or => or.Controle.ModeleControle.PointsAVerifier).Load();
            }
            // Characteristics of agent categories (drivers, fuel-card holders) and service
            // categories (requesters) are loaded into the context with their category and model,
            // as for work orders. This lets the agent characteristics included below resolve
            // without further lazy queries.
            this.Set<Caracteristique>().Where(c => c.CategorieCaracteristique.TypeTiers == TypeTiers.Agent || c.CategorieCaracteristique.TypeTiers == TypeTiers.Service).Include(c => c.CategorieCaracteristique).Include(c => c.ModeleCaracteristique).Load();

            if (!Context.IsOracle() || Context.IsOracle12())
            {
                query = query.Include(or => or.Vehicules.Select(ipa => ipa.Controles.Select(c => c.Controle))).Include(or => or.PiecesJointes).Include(or => or.HeuresAgent.Select(ha => ha.Agent.Caracteristiques)).Include(or => or.HeuresAgent.Select(ha => ha.Agent.Affectations)).Include(or => or.HeuresAgent.Select(ha => ha.Agent.Qualification)).Include(or => or.HeuresAgent.Select(ha => ha.HeureSupplementaire)).Include(or => or.HeuresVehicule.Select(hv => hv.Vehicule));
            }
            else
            {
                query = query.Include(or => or.Vehicules.Select(ipa => ipa.Controles)).Include(or => or.PiecesJointes).Include(or => or.HeuresAgent).Include(or => or.HeuresVehicule);
            }

            // The lambda ignores its date argument and returns the query built above, so the
            // timestamp filter is the one already applied through Queries(upsizeTs).
            // ServiceExecutantId is the key used for the rights restriction.
            query = DroitsRestrictifsService.GetAuthorizedQuery(AffectationType.OrdreDeReparation, upsizeTs, (date) => query, or => or.ServiceExecutantId);
            // The query is run once here so the vehicle flags can be set on the loaded entities.
            var ordresDeReparation = query.ToList();
            var vehiculesIds = VehiculesService.GetVehiculesIds();
            foreach (var ordreDeReparation in ordresDeReparation)
            {
                if (ordreDeReparation.Vehicule != null)
                {
                    // Autorise and Affiche are both set to whether the vehicle id is in the list
                    // from the vehicles service, so the two flags always match.
                    ordreDeReparation.Vehicule.Autorise = ordreDeReparation.Vehicule.Affiche = vehiculesIds.Contains(ordreDeReparation.VehiculeId);
                }
            }

            Context.CommandTimeout = null;

            return query.AsQueryable();
        }
        #endregion

        /// <summary>
        /// Builds the open-order list for synchronisation from the whole set, without tracking and
        /// without a timestamp filter.
        /// </summary>
        public List<OrdreDeReparation> GetOrdresDeReparationNonTerminesForSynchro()
        {
            // Initialize(false) is paired with Initialize(true) once the list has been read.
            Context.Initialize(false);

            var query = Set()
                    .Include(or => or.PiecesJointes)
                    .Include(or => or.HeuresAgent)
                    .Include(or => or.HeuresVehicule)
                    .AsNoTracking()
                    .Where(or => or.EtatDemande == EtatDemande.Accorde && or.EtatTravaux != EtatTravaux.Annule && or.EtatTravaux != EtatTravaux.Termine);

            var userId = UtilisateursService.GetConnectedUserId();

            // The restriction is applied here instead of through GetAuthorizedQuery. A user with
            // no repair-order assignments gets every open order; a user with assignments gets only
            // orders whose executing service is among the assigned ids.
            if (DroitsRestrictifsService.HasAffectation(AffectationType.OrdreDeReparation, userId))
            {
                var restrictedServiceExecutantDeBonDeTravauxIds = DroitsRestrictifsService.GetAffectations(AffectationType.OrdreDeReparation, userId).Select(rseor => rseor.AffectationId).ToList();
                // The ids are collected into a list first, so Contains can be translated into a
                // database IN condition.
                query = query.Where(x => restrictedServiceExecutantDeBonDeTravauxIds.Contains(x.ServiceExecutantId));
            }

            var result = query.ToList();

            Context.Initialize(true);

            return result;
        }

        /// <summary>
        /// Counts the same open, authorized orders as the list methods, without tracking and
        /// without loading any related data.
        /// </summary>
        public int GetOrdresDeReparationNonTerminesCount(DateTime? upsizeTs = null)
        {
            Context.Initialize(false);
            // Here the date lambda uses its argument, so the timestamp reaches Queries through the
            // rights service. Projecting Id before Count lets the database return only the number.
            var count = DroitsRestrictifsService.GetAuthorizedQuery(
                AffectationType.OrdreDeReparation
                , upsizeTs
                , (date) => Queries(date).AsNoTracking().Where(or => or.EtatDemande == EtatDemande.Accorde && or.EtatTravaux != EtatTravaux.Annule &&
                or.EtatTravaux != EtatTravaux.Termine), or => or.ServiceExecutantId
                )
                .Select(x => x.Id).Count();
            Context.Initialize(true);

            return count;
        }
    }
}
