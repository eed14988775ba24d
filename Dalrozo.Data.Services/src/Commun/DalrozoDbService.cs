/*
 * Builds a SQLite database file for one user and device, and maps synchronisation identifiers to
 * text labels. The constructor stores the database context and a long list of injected domain
 * services in readonly fields. GetDatabase looks the user up through the context and derives a
 * file name from the device id and a timestamp. It then empties the user's folder under
 * MobileDatabases, creates the file, runs the CreateDalrozoDb.sql script in a transaction and
 * hands the open connection and user to LoadData. Context.Initialize is called with false before
 * this work and with true just before the path is returned.
 */
using Dalrozo.Data;
using Dalrozo.Data.Mappings;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Carburants;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Fluides;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Carburants;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Fluides;
using Dalrozo.Data.Services.HOM;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.Magasins;
using Dalrozo.Data.Services.Mobilier;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Services.ParcAuto;
using Dalrozo.Data.Services.Ressources;
using Dalrozo.Data.Services.References;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService : Service, IDalrozoDbService
    {
        /// <summary>
        /// The same context the constructor passes to base(context); GetDatabase queries
        /// Utilisateur rows through this field rather than through the base Context property.
        /// </summary>
        private readonly IDbContext m_context;
        /// <summary>
        /// Each service field below is readonly and is set once by the constructor from the
        /// parameter of the same interface type.
        /// </summary>
        private readonly IConfigurationApplicationService m_configurationApplicationService;
        private readonly IConfigurationUtilisateurService m_configurationUtilisateurService;
        private readonly IActionsService m_actionsService;
        private readonly IUtilisateurMenusService m_utilisateurMenusService;
        private readonly IInterventionService m_interventionService;
        private readonly IPatrimoineService m_patrimoineService;
        private readonly IInterventionPatrimoineService m_interventionPatrimoineService;
        private readonly IAgentsService m_agentsService;
        private readonly ITiersService m_tiersService;
        private readonly IEquipementValeursCaracteristiquesService m_equipementValeursCaracteristiquesService;
        private readonly IEquipementValeurCaracteristiqueListeService m_equipementValeursCaracteristiqueListesService;
        private readonly IElementValeursCaracteristiquesService m_elementValeursCaracteristiquesService;
        private readonly IElementDeclaratifValeurCaracteristiqueListeService m_elementValeursCaracteristiqueListesService;
        private readonly IEquipementReleveCaracteristiqueService m_equipementReleveCaracteristiqueService;
        private readonly IValeurCaracteristiqueReleveService m_valeurCaracteristiqueReleveService;
        private readonly IValeurCaracteristiqueListeReleveService m_valeurCaracteristiqueListeReleveService;
        private readonly IPatrimoineEquipementService m_patrimoineEquipementService;
        private readonly IBonsDeTravauxService m_bonsDeTravauxService;
        private readonly IVehiculesService m_vehiculesService;
        private readonly ITachesService m_tachesService;
        private readonly IOrdresDeReparationService m_ordresDeReparationService;
        private readonly IPatrimoineAdresseService m_patrimoineAdresseService;
        private readonly ICaracteristiquesService m_caracteristiquesService;
        private readonly ICategoriesCaracteristiqueService m_categoriesCaracteristiqueService;
        private readonly ICaracteristiqueListesService m_caracteristiqueListesService;
        private readonly ICaracteristiqueValeurDefautService m_caracteristiqueValeurDefautService;
        private readonly IModelesControleService m_modelesControleService;
        private readonly IInterventionControleService m_interventionControleService;
        private readonly IInterventionControlePointAVerifierService m_interventionControlePointAVerifierService;
        private readonly INaturesActiviteService m_naturesActiviteService;
        private readonly IProjetService m_projetService;
        private readonly INaturesDesTravauxService m_naturesDesTravauxService;
        private readonly ITypesActiviteService m_typesActiviteService;
        private readonly IObjetsDesInterventionsService m_objetDesInterventionsService;
        private readonly IEtatsControlesService m_etatsControlesService;
        private readonly IHeuresSupplementairesService m_heuresSupplementairesService;
        private readonly IElementsDeclaratifsService m_elementDeclaratifService;
        private readonly IMagasinsService m_magasinsService;
        private readonly IArticlesService m_articlesService;
        private readonly IPrioritesService m_prioritesService;
        private readonly INaturePatrimoineService m_naturesPatrimoineService;
        private readonly IGroupesCaracteristiqueService m_groupesCaracteristiqueService;
        private readonly IEtatsPatrimoinesService m_etatsPatrimoinesService;
        private readonly IDemandeFournituresService m_demandeFournituresService;
        private readonly IDemandeFournitureLigneService m_demandeFournitureLignesService;
        private readonly IPatrimoineArticleService m_patrimoineArticleService;
        private readonly ICauseRebutService m_causeRebutService;
        private readonly IControlesService m_controlesService;
        private readonly IArticleFabriquantService m_articleFabriquantService;
        private readonly IInventaireMobilierService m_inventaireMobilierService;
        private readonly IFFTarificationNatureService m_ffTartificationNatureService;
        private readonly IFFConsommationTypeService m_ffConsommationTypeService;
        private readonly IFFReleveService m_ffReleveSerice;
        private readonly IFFVentilConsoService m_ffVentilConsoService;
        private readonly IPatrimoineElementDeclaratifService m_patrmoineElementDeclaratifService;
        private readonly ISPCCodeCarburantService m_SPCCodeCarburantService;
        private readonly ISPCPriseService m_SPCPriseService;
        private readonly ITypeHeureService m_typeHeureService;
        private readonly ITypeFraisService m_typeFraisService;
        private readonly IDiversFournituresService m_diversFournituresService;
        private readonly ITauxDeTVAService m_tauxDeTVAService;
        private readonly IApplicationSettingFormSettingService m_applicationSettingFormSettingService;
        private readonly IFormSettingService m_formSettingService;

        /// <summary>
        /// Per-instance flags that start at false, since the constructor does not assign them.
        /// </summary>
        private bool m_needServiceExecutantParDefautTachesBAT;
        private bool m_needServiceExecutantParDefautTachesEV;
        private bool m_needServiceExecutantParDefautTachesVO;
        private bool m_needServiceExecutantParDefautBT;
        private bool m_needMagasinParDefaut;
        private bool m_needTiersDemandeurParDefautINT;
        private bool m_needGestionnaireParDefautDFO;
        private bool m_needGestionnaireParDefautINT;

        /// <summary>
        /// Runs base(context) first, then copies each argument into its field. Arguments are stored
        /// as given, with no null check. Field and parameter lists are in different orders, so a
        /// new dependency needs a field, a parameter and an assignment, matched by type rather than
        /// by position.
        /// </summary>
        public DalrozoDbService(IDbContext context, IUtilisateurMenusService utilisateurMenusService
                           , IConfigurationApplicationService configurationApplicationService,
                           IConfigurationUtilisateurService configurationUtilisateurService,
                           IActionsService actionsService,
                           IInterventionService interventionService,
                           IBonsDeTravauxService bonsDeTravauxService,
                           ITachesService tachesService,
                           IOrdresDeReparationService ordresDeReparationService,
                           IInterventionPatrimoineService interventionPatrimoineService,
                           IPatrimoineService patrmoineService,
                           ITiersService tiersService,
                           IAgentsService agentService,
                           IEquipementValeursCaracteristiquesService equipementValeursCaracteristiquesService,
                           IEquipementValeurCaracteristiqueListeService equipementValeursCaracteristiqueListesService,
                           IElementValeursCaracteristiquesService elementValeursCaracteristiquesService,
                           IElementDeclaratifValeurCaracteristiqueListeService elementValeursCaracteristiqueListesService,
                           IEquipementReleveCaracteristiqueService equipementReleveCaracteristiqueService,
                           IValeurCaracteristiqueReleveService valeurCaracteristiqueReleveService,
                           IValeurCaracteristiqueListeReleveService valeurCaracteristiqueListeReleveService,
                           IPatrimoineEquipementService patrimoineEquipementService,
                           IVehiculesService vehiculesService,
                           IPatrimoineAdresseService patrimoineAdresseService,
                           ICaracteristiquesService caracteristiquesService,
                           ICategoriesCaracteristiqueService categoriesCaracteristiqueService,
                           ICaracteristiqueListesService caracteristiqueListesService,
                           ICaracteristiqueValeurDefautService caracteristiqueValeurDefautService,
                           IModelesControleService modelesControleService,
                           IInterventionControleService interventionControleService,
                           IInterventionControlePointAVerifierService interventionControlePointAVerifierService,
                           INaturesActiviteService naturesActiviteService,
                           INaturesDesTravauxService naturesDesTravauxService,
                           ITypesActiviteService typesActiviteService,
                           IObjetsDesInterventionsService objetDesInterventionsService,
                           IEtatsControlesService etatsControlesService,
                           IHeuresSupplementairesService heuresSupplementairesService,
                           IElementsDeclaratifsService elementDeclaratifService,
                           IMagasinsService magasinsService,
                           IArticlesService articlesService,
                           IPrioritesService prioritesService,
                           INaturePatrimoineService naturesPatrimoineService,
                           IGroupesCaracteristiqueService groupesCaracteristiqueService,
                           IEtatsPatrimoinesService etatsPatrimoinesService,
                           IProjetService projetService,
                           IDemandeFournituresService demandeFournituresService,
                           IDemandeFournitureLigneService demandeFournitureLigneService,
                           IPatrimoineArticleService patrimoineArticleService,
                           ICauseRebutService causeRebutService,
                           IControlesService controlesService,
                           IArticleFabriquantService articleFabriquantService,
                           IInventaireMobilierService inventaireMobilierService,
                           IFFTarificationNatureService ffTartificationNatureService,
                           IFFConsommationTypeService ffConsommationTypeService,
                           IFFReleveService ffReleveSerice,
                           IFFVentilConsoService ffVentilConsoService,
                           IPatrimoineElementDeclaratifService patrimoineElementDeclaratifService,
                           ISPCCodeCarburantService spcCodeCarburantService,
                           ITypeHeureService typeHeureService,
                           ISPCPriseService spcPriseService,
                           ITypeFraisService typeFraisService,
                           IDiversFournituresService diversFournituresService,
                           ITauxDeTVAService tauxDeTVAService,
                           IApplicationSettingFormSettingService applicationSettingFormSettingService,
                           IFormSettingService formSettingService
            ) : base(context)
        {
            // The assignment order has no effect; each line pairs one parameter with the field of
            // the same interface type.
            this.m_context = context;
            this.m_configurationApplicationService = configurationApplicationService;
            this.m_configurationUtilisateurService = configurationUtilisateurService;
            this.m_actionsService = actionsService;
            this.m_utilisateurMenusService = utilisateurMenusService;
            // The parameter keeps its spelling patrmoineService; only the field name differs from
            // it.
            this.m_patrimoineService = patrmoineService;
            this.m_equipementValeursCaracteristiquesService = equipementValeursCaracteristiquesService;
            this.m_equipementReleveCaracteristiqueService = equipementReleveCaracteristiqueService;
            this.m_equipementValeursCaracteristiqueListesService = equipementValeursCaracteristiqueListesService;
            this.m_elementValeursCaracteristiquesService = elementValeursCaracteristiquesService;
            this.m_elementValeursCaracteristiqueListesService = elementValeursCaracteristiqueListesService;
            this.m_valeurCaracteristiqueReleveService = valeurCaracteristiqueReleveService;
            this.m_valeurCaracteristiqueListeReleveService = valeurCaracteristiqueListeReleveService;
            this.m_patrimoineEquipementService = patrimoineEquipementService;
            this.m_interventionService = interventionService;
            this.m_bonsDeTravauxService = bonsDeTravauxService;
            this.m_tachesService = tachesService;
            this.m_vehiculesService = vehiculesService;
            this.m_ordresDeReparationService = ordresDeReparationService;
            this.m_interventionPatrimoineService = interventionPatrimoineService;
            this.m_tiersService = tiersService;
            this.m_agentsService = agentService;
            this.m_patrimoineAdresseService = patrimoineAdresseService;
            this.m_caracteristiquesService = caracteristiquesService;
            this.m_categoriesCaracteristiqueService = categoriesCaracteristiqueService;
            this.m_caracteristiqueListesService = caracteristiqueListesService;
            this.m_caracteristiqueValeurDefautService = caracteristiqueValeurDefautService;
            this.m_modelesControleService = modelesControleService;
            this.m_etatsControlesService = etatsControlesService;
            this.m_interventionControleService = interventionControleService;
            this.m_interventionControlePointAVerifierService = interventionControlePointAVerifierService;
            this.m_naturesActiviteService = naturesActiviteService;
            this.m_naturesDesTravauxService = naturesDesTravauxService;
            this.m_typesActiviteService = typesActiviteService;
            this.m_objetDesInterventionsService = objetDesInterventionsService;
            this.m_etatsControlesService = etatsControlesService;
            this.m_heuresSupplementairesService = heuresSupplementairesService;
            this.m_elementDeclaratifService = elementDeclaratifService;
            this.m_magasinsService = magasinsService;
            this.m_articlesService = articlesService;
            this.m_prioritesService = prioritesService;
            this.m_naturesPatrimoineService = naturesPatrimoineService;
            this.m_groupesCaracteristiqueService = groupesCaracteristiqueService;
            this.m_etatsPatrimoinesService = etatsPatrimoinesService;
            this.m_projetService = projetService;
            this.m_demandeFournituresService = demandeFournituresService;
            this.m_demandeFournitureLignesService = demandeFournitureLigneService;
            this.m_patrimoineArticleService = patrimoineArticleService;
            this.m_causeRebutService = causeRebutService;
            this.m_controlesService = controlesService;
            this.m_articleFabriquantService = articleFabriquantService;
            this.m_inventaireMobilierService = inventaireMobilierService;
            this.m_ffTartificationNatureService = ffTartificationNatureService;
            this.m_ffConsommationTypeService = ffConsommationTypeService;
            this.m_ffReleveSerice = ffReleveSerice;
            this.m_ffVentilConsoService = ffVentilConsoService;
            this.m_patrmoineElementDeclaratifService = patrimoineElementDeclaratifService;
            this.m_SPCCodeCarburantService = spcCodeCarburantService;
            this.m_SPCPriseService = spcPriseService;
            this.m_typeHeureService = typeHeureService;
            this.m_typeFraisService = typeFraisService;
            this.m_diversFournituresService = diversFournituresService;
            this.m_tauxDeTVAService = tauxDeTVAService;
            this.m_applicationSettingFormSettingService = applicationSettingFormSettingService;
            this.m_formSettingService = formSettingService;
        }

        /// <summary>
        /// Holds the user found by the latest GetDatabase call. It is null before any call and
        /// after a call whose id matched no user.
        /// </summary>
        private Utilisateur connectedUser = null;
        /// <summary>
        /// Returns the full path of a new SQLite file holding the schema from CreateDalrozoDb.sql
        /// plus whatever LoadData writes, or null when connectedUserId matches no user. It throws
        /// ArgumentException when deviceId would place the file outside the user's folder.
        /// </summary>
        public string GetDatabase(int connectedUserId, string deviceId)
        {
            // Paired with Context.Initialize(true) near the end; the user lookup and the whole
            // export run between the two calls.
            Context.Initialize(false);
            // Include eagerly loads the user's Groupes, so the entity handed to LoadData already
            // carries them; FirstOrDefault yields null when no row has this id.
            connectedUser = m_context.Set<Utilisateur>().Include(x => x.Groupes).FirstOrDefault(x => x.Id == connectedUserId);
            // An unknown user stops here, before any script is read or any folder or file is
            // touched.
            if (connectedUser == null)
                return null;
            // The name embeds the device id and a 14-digit local timestamp to the second. For
            // example, deviceId "tab01" gives "database_tab01_" followed by those digits and
            // ".sqlite".
            var filename = string.Concat("database_", deviceId, "_", DateTime.Now.ToString("yyyyMMddHHmmss"), ".sqlite");
            // The schema script is read on every call from the application base directory. A
            // missing script throws here, before the user's folder is created or emptied.
            var script = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "CreateDalrozoDb.sql"));
            // One folder per user id; user 42 maps to the MobileDatabases\42 subfolder of the base
            // directory.
            var path = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "MobileDatabases", connectedUser.Id.ToString());
            // Normalises the candidate file path so that its parent directory can be compared with
            // the user's folder.
            var databaseFullPath = Path.GetFullPath(Path.Combine(path, filename));
            // The file's directory must equal the user's folder, compared case-insensitively with
            // trailing separators trimmed. Because deviceId becomes part of the file name, any
            // separator in it moves the file deeper. For example, "a/b" gives a directory ending
            // in 42\database_a, which does not match and throws.
            if (!string.Equals(Path.GetDirectoryName(databaseFullPath), Path.GetFullPath(path).TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), StringComparison.OrdinalIgnoreCase))
                throw new ArgumentException("Invalid device identifier.", nameof(deviceId));
            // The first export for a user creates the folder; later ones take the else branch and
            // reuse it.
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }
            else
            {
                // Deletes every file directly in the user's folder, so earlier exports for this
                // user are removed before the new one is written; subfolders are left alone.
                var files = Directory.GetFiles(path);
                foreach (var item in files)
                {
                    // Guards against a file that disappears between the listing and the delete.
                    if (File.Exists(item))
                    {
                        // A failed delete is swallowed, so a file that is still in use stays in
                        // the folder and the export carries on.
                        try
                        {
                            File.Delete(item);
                        }
                        catch (Exception)
                        {
                        }
                    }
                }
            }
            // From here path is the database file itself, built by Combine rather than taken from
            // the normalised databaseFullPath; this is the value returned.
            path = Path.Combine(path, filename);
            // Version=3 selects the SQLite 3 file format for the connection.
            using (var conn = new SQLiteConnection(string.Format("Data Source={0};Version=3;", path)))
            {
                try
                {
                    // CreateFile writes an empty database file before Open, so the schema script
                    // always runs against a blank file.
                    SQLiteConnection.CreateFile(path);
                    conn.Open();
                    // The whole script runs as one command inside one transaction. If a statement
                    // fails, the exception leaves the transaction uncommitted and it is rolled
                    // back when disposed, but the empty file stays on disk.
                    using (var transaction = conn.BeginTransaction())
                    {
                        // System.Data.SQLite executes every statement in the command text, so the
                        // script can hold many CREATE statements.
                        using (var command = new SQLiteCommand(script, conn))
                        {
                            command.ExecuteNonQuery();
                            transaction.Commit();
                        }
                    }
                    // Runs only after the schema commit, so the tables exist when LoadData
                    // receives the open connection and the user found above.
                    LoadData(conn, connectedUser);
                }
                finally
                {
                    // The finally block runs on success and on failure, so the connection is
                    // closed before the exception or the normal flow leaves this block.
                    if (conn.State != System.Data.ConnectionState.Closed)
                        conn.Close();
                    conn.Dispose();
                }
            }
            // System.Data.SQLite can keep the file handle open through pooled connections and
            // objects not yet finalised. Clearing every pool, then forcing a collection and
            // waiting for finalisers, is what releases those handles so this process no longer
            // holds the file.
            SQLiteConnection.ClearAllPools();
            GC.Collect();
            GC.WaitForPendingFinalizers();

            // Undoes the Initialize(false) call at the top; it is reached only when the export
            // finished without an exception.
            Context.Initialize(true);
            // The returned path points at the new file inside MobileDatabases under the user's id
            // folder.
            return path;
        }

        /// <summary>
        /// Builds a new dictionary on every call with 44 entries, one per listed IdentifiantSynchro
        /// value. Most labels repeat the enum name, but five differ: Magasins gives "Magasin",
        /// Articles gives "Article", DemandesFourniture gives "DemandeFourniture",
        /// DemandeFournitureLignes gives "DemandeFournitureLigne" and DiversFourniture gives
        /// "DiversFournitures". The collection initializer calls Add, so a repeated key would throw
        /// when the method runs. Reading a value left out of this map through the indexer throws
        /// KeyNotFoundException, while TryGetValue returns false instead.
        /// </summary>
        private Dictionary<IdentifiantSynchro, string> GetSynchroLabels()
        {
            return new Dictionary<IdentifiantSynchro, string>()
                                {
                                    {IdentifiantSynchro.TypesDActivite,"TypesDActivite"},
                                    {IdentifiantSynchro.NaturesDActivite,"NaturesDActivite"},
                                    {IdentifiantSynchro.ObjetsDesInterventions,"ObjetsDesInterventions"},
                                    {IdentifiantSynchro.TypesDHeure,"TypesDHeure"},
                                    {IdentifiantSynchro.HeuresSupplementaires,"HeuresSupplementaires"},
                                    {IdentifiantSynchro.EtatsControles,"EtatsControles"},
                                    {IdentifiantSynchro.ElementDeclaratif,"ElementDeclaratif"},
                                    {IdentifiantSynchro.CategoriesCaracteristique,"CategoriesCaracteristique"},
                                    {IdentifiantSynchro.CaracteristiqueListes, "CaracteristiqueListes"},
                                    {IdentifiantSynchro.Caracteristiques,"Caracteristiques"},
                                    {IdentifiantSynchro.CaracteristiqueValeurDefaut,"CaracteristiqueValeurDefaut"},
                                    {IdentifiantSynchro.InterventionPatrimoine,"InterventionPatrimoine"},
                                    {IdentifiantSynchro.HeuresAgent,"HeuresAgent"},
                                    {IdentifiantSynchro.HeuresVehicule,"HeuresVehicule"},
                                    {IdentifiantSynchro.Controles,"Controles"},
                                    {IdentifiantSynchro.InterventionControle,"InterventionControle"},
                                    {IdentifiantSynchro.InterventionControlePointsAVerifier,"InterventionControlePointsAVerifier"},
                                    {IdentifiantSynchro.PiecesJointes,"PiecesJointes"},
                                    {IdentifiantSynchro.TiersAgent,"TiersAgent"},
                                    {IdentifiantSynchro.Tiers,"Tiers"},
                                    {IdentifiantSynchro.Adresses,"Adresses"},
                                    {IdentifiantSynchro.EquipementValeurCaracteristique, "EquipementValeurCaracteristique" },
                                    {IdentifiantSynchro.ElementValeurCaracteristique,"ElementValeurCaracteristique" },
                                    {IdentifiantSynchro.Magasins,"Magasin" },
                                    {IdentifiantSynchro.Articles,"Article"},
                                    {IdentifiantSynchro.DemandesFourniture,"DemandeFourniture"},
                                    {IdentifiantSynchro.DemandeFournitureLignes,"DemandeFournitureLigne"},
                                    {IdentifiantSynchro.NaturesPatrimoine,"NaturesPatrimoine" },
                                    {IdentifiantSynchro.GroupesCaracteristique,"GroupesCaracteristique"},
                                    {IdentifiantSynchro.Projets,"Projets"},
                                    {IdentifiantSynchro.Livreurs,"Livreurs" },
                                    {IdentifiantSynchro.PatrimoineArticle, "PatrimoineArticle" },
                                    {IdentifiantSynchro.ControlesHOM, "ControlesHOM" },
                                    {IdentifiantSynchro.PreparationsStock, "PreparationsStock" },
                                    {IdentifiantSynchro.PreparationsHOM, "PreparationsHOM" },
                                    {IdentifiantSynchro.CauseRebut, "CauseRebut" },
                                    {IdentifiantSynchro.EtatsPatrimoine, "EtatsPatrimoine" },
                                    {IdentifiantSynchro.InventaireVehicule, "InventaireVehicule" },
                                    {IdentifiantSynchro.RelevesFluide, "RelevesFluide" },
                                    {IdentifiantSynchro.RelevesCompteur, "RelevesCompteur" },
                                    {IdentifiantSynchro.TypesFrais, "TypesFrais" },
                                    {IdentifiantSynchro.DiversFourniture, "DiversFournitures" },
                                    {IdentifiantSynchro.TauxDeTVA, "TauxDeTVA" },
                                    {IdentifiantSynchro.MenusStock, "MenusStock" },
                                };
        }


    }
}
