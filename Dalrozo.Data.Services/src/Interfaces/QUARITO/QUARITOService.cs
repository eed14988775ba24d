/*
 * Synchronises DALROZO reference data (collectivities, services, agents, roads and buildings) from
 * the QUARITO database, one domain at a time. IsReferentielUpdated must run first. It reads the
 * four domain switches from the settings into the m_do fields, captures the server time and loads
 * the QUARITO exploit rows. Synchronize relies on those switches to choose what to load and
 * process. Synchronize fills the private DALROZO collections, calls the QUARITO loaders for the
 * enabled domains, then runs the per-domain processing with EF change auto-detection off,
 * restoring it in a finally block. MAJCodeCompletTiers is a separate pass that rebuilds the
 * hierarchical CodeComplet and Niveau of service and agent assignments from their parent service.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interfaces.QUARITO;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.QUARITO;
using Dalrozo.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using RessourceService = Dalrozo.Data.Models.Ressources.Service;

namespace Dalrozo.Data.Services.Interfaces.QUARITO
{
    public partial class QUARITOService : Service, ITPMService
    {
        /// <summary>
        /// Organigramme switch, read from the DomaineOrganigramme setting by IsReferentielUpdated.
        /// Only the value 1 enables the domain; until that method runs it stays 0, so Synchronize
        /// skips the domain.
        /// </summary>
        private short m_doOrganigramme;

        /// <summary>
        /// Agent switch from the DomaineAgent setting, set by IsReferentielUpdated. Only 1 enables
        /// it.
        /// </summary>
        private short m_doAgent;

        /// <summary>
        /// Road switch from the DomaineVoirie setting, set by IsReferentielUpdated. Only 1 enables
        /// it.
        /// </summary>
        private short m_doVoirie;

        /// <summary>
        /// Building switch from the DomaineBatiment setting, set by IsReferentielUpdated. Only 1
        /// enables it.
        /// </summary>
        private short m_doBatiment;

        #region Constructor

        /// <summary>
        /// The DALROZO context goes to the base Service class. The QUARITO context, the settings
        /// and the logger taken from the log manager are kept for the synchronisation methods.
        /// </summary>
        public QUARITOService(IDbContext context,
                            ITPMDbContext quaritoDbContext,
                            ITPMSettings settings,
                            ITPMLogManager logManager)
            : base(context)
        {
            QUARITOContext = quaritoDbContext;
            QUARITOSettings = settings;
            Log = logManager.Log;
        }

        #endregion

        #region Properties

        private ITPMDbContext QUARITOContext { get; set; }

        private ITPMSettings QUARITOSettings { get; set; }

        private ILog Log { get; set; }

        /// <summary>
        /// Working caches filled before processing. Each load assigns a new collection, replacing
        /// the previous one rather than adding to it.
        /// </summary>
        private ICollection<CollectiviteQUARITO> CollectivitesQUARITO { get; set; }

        private ICollection<ServiceQUARITO> ServicesQUARITO { get; set; }

        private ICollection<AgentQUARITO> AgentsQUARITO { get; set; }

        private ICollection<VoieQUARITO> VoiesQUARITO { get; set; }

        private ICollection<Models.Patrimoine.Voirie> VoiesDALROZO { get; set; }

        private ICollection<BatimentQUARITO> BatimentsQUARITO { get; set; }

        private ICollection<Models.Patrimoine.Batiment> BatimentsDALROZO { get; set; }

        private ICollection<Dalrozo.Data.Models.Patrimoine.Patrimoine> PatrimoinesDALROZO { get; set; }

        private ICollection<Collectivite> CollectivitesDALROZO { get; set; }

        private ICollection<NatureService> NaturesServicesDALROZO { get; set; }

        private ICollection<Qualification> QualificationsDALROZO { get; set; }

        private ICollection<Civilite> CivilitesDALROZO { get; set; }
        
        private ICollection<TypeDeVoie> TypeDeVoieDALROZO { get; set; }

        private ICollection<NaturePatrimoine> NaturesPatrimoineDALROZO { get; set; }

        private ICollection<PatrimoineAdresse> PatrimoineAdresseVoirieEtBatimentDALROZO { get; set; }

        private ICollection<Classification> ClassificationsDALROZO { get; set; }

        private ICollection<RessourceService> ServicesDALROZO { get; set; }

        private ICollection<Agent> AgentsDALROZO { get; set; }

        private ICollection<TiersRole> ServicesGestionnairesDeVoirieDALROZO { get; set; }

        private ICollection<TiersRole> ServicesGestionnairesDeBatimentDALROZO { get; set; }

        private ICollection<TiersRole> ServicesProprietairesDALROZO { get; set; }

        private ICollection<Intervention> InterventionsDALROZO { get; set; }
        
        private ICollection<Exploit> ExploitsQUARITO { get; set; }

        /// <summary>
        /// Server time captured by IsReferentielUpdated. Its date is compared with each exploit's
        /// LoadDate.
        /// </summary>
        private DateTime DateServeur { get; set; }

        /// <summary>
        /// Counters reported in the end-of-domain log messages of TraitementDesTiers,
        /// TraitementDesVoies and TraitementDesBatiments.
        /// </summary>
        private int NbVoiesAjoutees { get; set; }

        private int NbVoiesModifiees { get; set; }

        private int NbTronconsAjoutes { get; set; }

        private int NbTronconsModifies { get; set; }

        private int NbVoiesArchivees { get; set; }
        
        private int NbTronconsArchives { get; set; }

        private int NbBatimentsAjoutes { get; set; }

        private int NbBatimentsModifies { get; set; }

        private int NbBatimentsArchivees { get; set; }

        private int NbBatimentsArchives { get; set; }
        
        private int NbCollectivitesAjoutees { get; set; }
        
        private int NbCollectivitesModifiees { get; set; }
        
        private int NbServicesAjoutes { get; set; }
        
        private int NbServicesModifies { get; set; }
        
        private int NbAgentsAjoutes { get; set; }
        
        private int NbAgentsModifies { get; set; }
        
        private int NbServicesArchives { get; set; }
        
        private int NbAgentsArchives { get; set; }

        /// <summary>
        /// Role ids read from the settings by LoadDonneesDALROZO. Each stays null when its setting
        /// is empty.
        /// </summary>
        private RoleId? RoleGestionnaireDeVoirieId { get; set; }

        private RoleId? RoleGestionnaireDeBatimentId { get; set; }

        private RoleId? RoleProprietaireDeBatimentId { get; set; }

        #endregion

        #region Methods

        #region Synchro

        /// <summary>
        /// Lance la synchronisation des données Dalrozo vers la table Collectivité et Service.
        /// </summary>
        public void Synchronize()
        {
            // chargement des données DALROZO
            LoadDonneesDALROZO();

            // chargement des données QUARITO concernant les tiers
            if (m_doOrganigramme == 1 || m_doAgent == 1)
            {
                LoadTiersData();
            }
            // chargement des données QUARITO concernant les voiries
            if (m_doVoirie == 1)
            {
                LoadVoieData();
            }
            // chargement des données QUARITO concernant les bâtiments
            if (m_doBatiment == 1)
            {
                LoadBatimentsData();
            }

            // Pas de gestion automatique du changement
            Context.AutoDetectChangesEnabled = false;

            // Loading happens before auto-detection is switched off. The processing methods run
            // with detection disabled, and the finally block turns it back on even if one of them
            // throws, so the shared context is not left in that mode.
            try
            {
                // traitement des tiers
                if (m_doOrganigramme == 1 || m_doAgent == 1)
                {
                    TraitementDesTiers();
                }
                // traitement des voiries
                if (m_doVoirie == 1)
                {
                    TraitementDesVoies();
                }
                // traitement des bâtiments
                if (m_doBatiment == 1)
                {
                    TraitementDesBatiments();
                }
            }
            finally
            {
                // Gestion automatique du changement
                Context.AutoDetectChangesEnabled = true;
            }
        }

        /// <summary>
        /// Met à jour les codes complets dans DALROZO.
        /// </summary>
        public void MAJCodeCompletTiers()
        {
            try
            {
                // Detection is switched off before any query runs, and the finally block restores
                // it whatever the outcome.
                Context.AutoDetectChangesEnabled = false;

                // The same timestamp is used for both the service filter and the agent filter
                // below.
                DateTime dateServeur = GetCurrentDateTime();

                // The settings are parsed here directly, not through the m_do fields, so this
                // method does not depend on IsReferentielUpdated having run. short.Parse throws if
                // either value is not numeric.
                if (short.Parse(QUARITOSettings.Collection["DomaineOrganigramme"]) == 1 ||
                    short.Parse(QUARITOSettings.Collection["DomaineAgent"]) == 1)
                {
                    //Services
                    ServicesDALROZO = GetTiersServicesDalrozo();
                    // Only assignments whose end date equals the server timestamp taken at the
                    // start of this method are recomputed (tiers with no assignment are left out), in ascending Niveau order, so a
                    // parent's CodeComplet is rebuilt before its children read it.
                    foreach (RessourceService s in ServicesDALROZO.Where(x => x.AffectationCourante != null && x.AffectationCourante.DateDeFin == dateServeur).OrderBy(x => x.AffectationCourante.Niveau))
                    {
                        // The parent is the service whose current assignment's ID_3E equals this
                        // assignment's CODECOMPLEXE. If several share it, the first match wins.
                        RessourceService srvParent = ServicesDALROZO.FirstOrDefault(r => r.AffectationCourante != null && r.AffectationCourante.ID_3E == s.AffectationCourante.CODECOMPLEXE);
                        if (srvParent != null)
                        {
                            // With a parent CodeComplet of ".12." and an Id of 34, this builds
                            // ".12..34.", which the normalisation below turns into ".12.34.".
                            // Niveau becomes the parent's plus one.
                            s.AffectationCourante.CodeComplet = srvParent.AffectationCourante.CodeComplet + "." + s.Id + ".";
                            s.AffectationCourante.Niveau = srvParent.AffectationCourante.Niveau + 1;
                        }
                        // Applied even when no parent is found, so an existing code is still
                        // normalised: ".0." segments are dropped and doubled dots collapsed, e.g.
                        // ".0.5." becomes ".5.".
                        s.AffectationCourante.CodeComplet = s.AffectationCourante.CodeComplet.Replace(".0.", ".").Replace("..", ".");
                    }
                    //Agents
                    AgentsDALROZO = GetTiersAgentsDalrozo();
                    // Agents are handled after the whole service loop, so the CodeComplet of their
                    // parent service has already been rebuilt.
                    foreach (Agent a in AgentsDALROZO.Where(x => x.AffectationCourante != null && x.AffectationCourante.DateDeFin == dateServeur).OrderBy(x => x.AffectationCourante.Niveau))
                    {
                        //désactivation des affectations sans fin (autre que l'affectation courante)
                        List<TiersAffectation> affectations = a.Affectations.Where(x => x.DateDeFin == null).ToList();
                        // Extras are removed only when an agent has more than one open-ended
                        // assignment. The loop walks the copied list, so removing items from
                        // a.Affectations does not disturb the enumeration.
                        if (affectations.Count > 1)
                        {
                            foreach (TiersAffectation tAffect in affectations.OrderBy(x => x.DateDeDebut))
                            {
                                if (tAffect != a.AffectationCourante)
                                {
                                    a.Affectations.Remove(tAffect);
                                    // Each extra assignment is removed from the agent's collection
                                    // and from the entity set as well.
                                    Set<TiersAffectation>().Remove(tAffect);
                                }
                            }
                        }

                        // The parent lookup uses ServicesDALROZO as reloaded at the start of this
                        // method and recomputed above.
                        RessourceService srvParent = ServicesDALROZO.FirstOrDefault(r => r.AffectationCourante.ID_3E == a.AffectationCourante.CODECOMPLEXE);
                        if (srvParent != null)
                        {
                            // Same construction as for services: parent code, then the agent Id,
                            // then normalisation. An agent with no matching service keeps its
                            // Niveau unchanged.
                            a.AffectationCourante.CodeComplet = srvParent.AffectationCourante.CodeComplet + "." + a.Id + ".";
                            a.AffectationCourante.Niveau = srvParent.AffectationCourante.Niveau + 1;
                        }
                        a.AffectationCourante.CodeComplet = a.AffectationCourante.CodeComplet.Replace(".0.", ".").Replace("..", ".");
                    }
                }
            }
            finally
            {
                // Gestion automatique du changement
                Context.AutoDetectChangesEnabled = true;
            }
        }

        /// <summary>
        /// Runs the organigramme steps, then the agent steps, each only when its switch is 1.
        /// Within each block, missing services or agents are handled after the create/update pass.
        /// Each block logs the counters its steps accumulated.
        /// </summary>
        private void TraitementDesTiers()
        {
            // ORGANIGRAMME : Récupérer les collectivités et les services QUARITO à ajouter ou à modifier dans la base de données DALROZO
            if (m_doOrganigramme == 1)
            {
                // The collectivities come first: the services are attached to them.
                UpdateOrCreateCollectivitesDalrozo();

                UpdateOrCreateServicesDalrozo();

                DeleteMissingServices();

                Log.Info(string.Format("Traitements de l'organigramme terminés : {0} collectivité(s) ajoutée(s), " +
                                            "{1} collectivité(s) modifiée(s), {2} service(s) ajouté(s), {3} service(s) modifié(s), " +
                                            "{4} service(s) archivé(s).",
                                            NbCollectivitesAjoutees, NbCollectivitesModifiees, NbServicesAjoutes,
                                            NbServicesModifies, NbServicesArchives));

            }
            // AGENT : Récupérer les agents QUARITO à ajouter ou à modifier dans la base de données DALROZO
            if (m_doAgent == 1)
            {
                UpdateOrCreateAgentsDalrozo();

                DeleteMissingAgents();

                Log.Info(string.Format("Traitements des agents terminés : {0} agent(s) ajouté(s), " +
                                            "{1} agent(s) modifié(s), {2} agent(s) archivé(s).",
                                            NbAgentsAjoutes, NbAgentsModifies, NbAgentsArchives));
            }
        }

        /// <summary>
        /// Level 1 runs before level 2, and missing roads are handled last, after both update
        /// passes. The log then reports road and section counts.
        /// </summary>
        private void TraitementDesVoies()
        {
            UpdateOrCreateVoiesDalrozoLevel1();

            UpdateOrCreateVoiesDalrozoLevel2();

            DeleteMissingVoies();

            Log.Info(string.Format("Traitements des voies terminés : {0} voie(s) ajoutée(s), " +
                                            "{1} voie(s) modifiée(s), " +
                                            "{2} tronçon(s) ajouté(s), {3} tronçons modifié(s), " +
                                            "{4} voie(s) archivée(s), {5} tronçons archivé(s)." ,
                                            NbVoiesAjoutees, NbVoiesModifiees,
                                            NbTronconsAjoutes, NbTronconsModifies,
                                            NbVoiesArchivees, NbTronconsArchives));

        }

        /// <summary>
        /// Creates or updates buildings, then handles those missing, then logs the building
        /// counters.
        /// </summary>
        private void TraitementDesBatiments()
        {
            UpdateOrCreateBatimentsDalrozo();

            DeleteMissingBatiments();

            Log.Info(string.Format("Traitements des bâtiments terminés : {0} bâtiment(s) ajouté(s), " +
                                            "{1} bâtiment(s) modifié(s), {2} bâtiment(s) archivé(s).",
                                            NbBatimentsAjoutes, NbBatimentsModifies, NbBatimentsArchives));
        }

        /// <summary>
        /// Indique si les données d'DALROZO sont à jour ou non par rapport à celle de QUARITO.
        /// </summary>
        public bool IsReferentielUpdated()
        {
            // ret is never changed, so the method returns true unless the loop exits early with
            // false. It also returns true when there are no exploit rows or no enabled domain.
            bool ret = true;

            // These assignments are side effects that Synchronize depends on: the four switches,
            // the server date and the exploit list are all set here.
            DateServeur = GetCurrentDateTime();
            ExploitsQUARITO = GetExploits();

            m_doOrganigramme = short.Parse(QUARITOSettings.Collection["DomaineOrganigramme"]);
            m_doAgent = short.Parse(QUARITOSettings.Collection["DomaineAgent"]);
            m_doVoirie = short.Parse(QUARITOSettings.Collection["DomaineVoirie"]);
            m_doBatiment = short.Parse(QUARITOSettings.Collection["DomaineBatiment"]);
            foreach (Exploit e in ExploitsQUARITO)
            {
                // Domain names are compared in upper case, so their stored casing does not matter.
                // Exploits for disabled domains are ignored.
                if (((m_doOrganigramme == 1) && (e.Domaine.ToUpper() == "ORGANIGRAMME")) ||
                    ((m_doAgent == 1) && (e.Domaine.ToUpper() == "AGENT")) ||
                    ((m_doVoirie == 1) && (e.Domaine.ToUpper() == "VOIRIE")) ||
                    ((m_doBatiment == 1) && (e.Domaine.ToUpper() == "BATIMENT")))
                {
                    // Only the calendar date counts. A LoadDate at 02:00 on the same day as a
                    // server time of 10:00 passes. A missing LoadDate, or one from the previous
                    // day, marks the data as out of date.
                    if (e.LoadDate is null || e.LoadDate.Value.Date != DateServeur.Date)
                    {
                        return false;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Récupération des exploitations QUARITO.
        /// </summary>
        /// <returns>ICollection</returns>
        public ICollection<Exploit> GetExploits()
        {
            // Materialises every exploit row from the QUARITO set into a list.
            return SetQUARITO<Exploit>().ToList();
        }

        #region Chargement Données DALROZO

        /// <summary>
        /// Chargement des services d'DALROZO
        /// </summary>
        private void LoadDonneesDALROZO()
        {

            Log.Info(string.Format("Chargement des données DALROZO (Tiers, Types de patimoine, Natures de patrimoine, Natures de tiers, Adresses, Interventions, classifications."));

            // An empty setting leaves the role id null. Otherwise the value is parsed as an int
            // and converted to RoleId; int.Parse throws on non-numeric text.
            RoleGestionnaireDeVoirieId = !string.IsNullOrEmpty(QUARITOSettings.Collection["RoleGestionnaireId"]) ? (RoleId?)int.Parse(QUARITOSettings.Collection["RoleGestionnaireId"]) : null;
            RoleGestionnaireDeBatimentId = !string.IsNullOrEmpty(QUARITOSettings.Collection["RoleGestionnaireDeBatimentId"]) ? (RoleId?)int.Parse(QUARITOSettings.Collection["RoleGestionnaireDeBatimentId"]) : null;
            RoleProprietaireDeBatimentId = !string.IsNullOrEmpty(QUARITOSettings.Collection["RoleProprietaireDeBatimentId"]) ? (RoleId?)int.Parse(QUARITOSettings.Collection["RoleProprietaireDeBatimentId"]) : null;

            // Récupérer les collectivités DALROZO
            Log.Info(string.Format("Chargement des collectivités DALROZO."));

            // When the organigramme domain is enabled, this list is replaced by
            // GetTiersCollectivitesDalrozo below. The logged count comes from this query.
            CollectivitesDALROZO = GetCollectivitesDalrozo();

            Log.Info(string.Format($"{CollectivitesDALROZO.Count.ToString()} collectivités DALROZO chargées."));

            // Road types are loaded only for the road domain. When it is off, TypeDeVoieDALROZO
            // keeps its previous value.
            if (m_doVoirie == 1) TypeDeVoieDALROZO = GetTypesDeVoieDalrozo();

            if (m_doVoirie == 1 || m_doBatiment == 1)
            {
                // Natures, addresses, interventions and classifications are loaded once when
                // either the road or the building domain is enabled.
                NaturesPatrimoineDALROZO = GetNaturesPatrimoineDalrozo();

                PatrimoineAdresseVoirieEtBatimentDALROZO = GetPatrimoineAdressesVoirieEtBatimentDalrozo();

                InterventionsDALROZO = GetInterventionsDalrozo();

                ClassificationsDALROZO = GetClassificationsDalrozo();
            }

            // Récupérer les services DALROZO
            Log.Info(string.Format("Chargement des services DALROZO."));

            // This service list is also replaced by GetTiersServicesDalrozo when the organigramme
            // domain is enabled. Otherwise it is the one used by road and building processing.
            ServicesDALROZO = GetServicesDalrozo();

            Log.Info(string.Format($"{ServicesDALROZO.Count.ToString()} services DALROZO chargés."));

            if (m_doVoirie == 1 || m_doBatiment == 1)
            {
                // The three role-based service lists are loaded when either the road or the
                // building domain is enabled.
                ServicesGestionnairesDeVoirieDALROZO = GetServicesGestionnairesDeVoirieDalrozo();
                ServicesGestionnairesDeBatimentDALROZO = GetServicesGestionnairesDeBatimentDalrozo();
                ServicesProprietairesDALROZO = GetServicesProprietairesDalrozo();
            }

            if (m_doOrganigramme == 1 || m_doAgent == 1)
            {
                if (m_doOrganigramme == 1)
                {
                    // With the organigramme on, the collectivity and service lists loaded above
                    // are replaced by the tiers versions. NaturesServicesDALROZO is loaded only in
                    // this case.
                    NaturesServicesDALROZO = GetNaturesDesServicesDalrozo();
                    CollectivitesDALROZO = GetTiersCollectivitesDalrozo();
                    ServicesDALROZO = GetTiersServicesDalrozo();
                }

                // Récupérer les agents DALROZO
                if (m_doAgent == 1)
                {
                    Log.Info(string.Format("Chargement des agents DALROZO."));

                    // This list is overwritten a few lines later by GetTiersAgentsDalrozo. Only
                    // the logged count comes from this query.
                    AgentsDALROZO = GetAgentsDalrozo();

                    Log.Info(string.Format($"{AgentsDALROZO.Count.ToString()} agents DALROZO chargés."));

                    AgentsDALROZO = GetTiersAgentsDalrozo();

                    // Qualifications and civilities are loaded only for the agent domain.
                    QualificationsDALROZO = GetQualificationsDalrozo();

                    CivilitesDALROZO = GetCivilitesDalrozo();
                }
            }

            Log.Info(string.Format("Fin du chargement des données DALROZO."));
        }

        /// <summary>
        /// Récupération des voies d'Dalrozo.
        /// </summary>
        /// <returns>ICollection</returns>
        public ICollection<Models.Patrimoine.Voirie> GetVoiesDalrozo()
        {
            // Eager-loads each road's assignments (with both patrimoine ends), addresses, tiers
            // roles, classifications, interventions and nature alongside the roads. Returns the
            // whole table, unfiltered.
            return Set<Models.Patrimoine.Voirie>()
                    .Include(v => v.Affectations.Select(a => a.Patrimoine))
                    .Include(v => v.Affectations.Select(a => a.PatrimoinePere))
                    .Include(v => v.Adresses.Select(adr => adr.Adresse))
                    .Include(v => v.BonsRoleTiers.Select(t => t.Tiers))
                    .Include(v => v.Classifications.Select(cl => cl.Classification))
                    .Include(v => v.Interventions)
                    .Include(v => v.NaturePatrimoine)
                    .ToList();
        }

        /// <summary>
        /// Récupération des Collectivités d'Dalrozo.
        /// </summary>
        /// <returns>ICollection</returns>
        public ICollection<Collectivite> GetCollectivitesDalrozo()
        {
            // Keeps only rows whose Type is Collectivite. Their assignments (tiers and parent
            // tiers) and the collectivity navigation are included.
            return Set<Collectivite>()
                    .Include(s => s.Affectations.Select(t => t.Tiers))
                    .Include(s => s.Affectations.Select(t => t.TiersPere))
                    .Include(s => s.Collectivite)
                    .Where(t => t.Type == EnumTypeCollectivite.Collectivite)
                    .ToList();
        }

        /// <summary>
        /// Récupération des types de voie d'Dalrozo.
        /// </summary>
        /// <returns>ICollection</returns>
        public ICollection<TypeDeVoie> GetTypesDeVoieDalrozo()
        {
            // Loads every road type without filtering.
            return Set<TypeDeVoie>().ToList();
        }

        /// <summary>
        /// Récupération des NaturePatrimoine d'Dalrozo.
        /// </summary>
        /// <returns>ICollection</returns>
        public ICollection<NaturePatrimoine> GetNaturesPatrimoineDalrozo()
        {
            // Loads every patrimoine nature without filtering.
            return Set<NaturePatrimoine>().ToList();
        }

        /// <summary>
        /// Récupération des PatrimoineAdressesVoirieEtBatiment d'Dalrozo.
        /// </summary>
        /// <returns>ICollection</returns>
        public ICollection<PatrimoineAdresse> GetPatrimoineAdressesVoirieEtBatimentDalrozo()
        {
            // Returns only links whose address has a CodeTypeAdresse of 5, 7 or 8, with the
            // address and the patrimoine included.
            return Set<PatrimoineAdresse>().Include(a => a.Adresse)
                                          .Where(a => a.Adresse.CodeTypeAdresse == 5 ||
                                                   a.Adresse.CodeTypeAdresse == 7 ||
                                                   a.Adresse.CodeTypeAdresse == 8)
                                          .Include(a => a.Patrimoine)
                                          .ToList();

        }

        /// <summary>
        /// Récupération des Intervention d'Dalrozo.
        /// </summary>
        /// <returns>ICollection</returns>
        public ICollection<Intervention> GetInterventionsDalrozo()
        {
            // Loads every intervention without related data.
            return Set<Intervention>().ToList();
        }

        /// <summary>
        /// Récupération des Classification d'Dalrozo.
        /// </summary>
        /// <returns>ICollection</returns>
        public ICollection<Classification> GetClassificationsDalrozo()
        {
            // Includes each classification's parent, so the hierarchy can be read from the
            // returned list.
            return Set<Classification>()
                    .Include(c => c.ClassificationPere)
                    .ToList();
        }

        #endregion

        #endregion

        #endregion
    }
}
