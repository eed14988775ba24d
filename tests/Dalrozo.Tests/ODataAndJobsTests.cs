/*
 * Tests the OData feeds, the open-data catalogue, the ad-hoc SQL endpoint, the alert mailers, the
 * FluentScheduler jobs and the referential synchronisation. Some tests call the running host over
 * HTTP; others call controllers directly inside a scope named by a login. Private helpers seed the
 * data: application settings, periodicities and saved queries with their SQL file, and the temp
 * folders and export files those queries produce, which other helpers wait for and delete. Every
 * test builds a fresh suffix into its labels and codes, so a filter on that suffix matches only
 * its own rows. Settings written by Parametre stay in the shared database, and JobManager
 * schedules are process-wide, so tests that plan a job also unplan it.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using System.Web.Http;
using Dalrozo.Data;
using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.DTOs.Odata.Commun;
using Dalrozo.Data.DTOs.Odata.Intervention;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.OdataControllers.Achat;
using Dalrozo.Data.SelfHosting.OdataControllers.Commun;
using Dalrozo.Data.SelfHosting.OdataControllers.Intervention;
using Dalrozo.Data.Services.Scheduler;
using Dalrozo.Stubs;
using FluentScheduler;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Extensions;
using Microsoft.AspNet.OData.Query;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Unity;
using Xunit;

namespace Dalrozo.Tests
{
    /// <summary>
    /// OData feeds (behind the licence check), the open-data catalogue, the ad-hoc query, the alerts, the
    /// schedulers and the QUARITO sync. The scheduler (JobManager) and the mail settings are shared by the
    /// whole process, so these tests stay in one class, which xunit runs one test at a time.
    /// </summary>
    public class ODataAndJobsTests
    {
        /// <summary>The OData query options of <paramref name="query"/> applied to a feed, as [EnableQuery] applies them.</summary>
        private static (List<object> Rows, long? Count) OData<T>(IQueryable<T> feed, string query)
        {
            // The request is never sent. It only carries the query string, so that
            // ODataQueryOptions can parse $filter, $select and $count from it.
            var request = new HttpRequestMessage(HttpMethod.Get, Host.BaseAddress + "/odata/Feed?" + query);
            // The configuration, and the request container created next, are where GetModel and
            // the option parsers find the EDM model and OData services.
            request.SetConfiguration(Host.Configuration);
            // The route name must match the name the host registered its OData route under,
            // because the request container is picked per route name.
            request.CreateRequestContainer("ODataRoute");
            // A null ODataPath makes the options apply to type T itself, not to a navigation path.
            var options = new ODataQueryOptions<T>(new ODataQueryContext(request.GetModel(), typeof(T), null), request);
            // ApplyTo returns a non-generic IQueryable because $select projects wrapper objects
            // instead of T. Casting to object holds both shapes: with $select each row is an
            // ISelectExpandWrapper, without it each row is a T.
            var rows = options.ApplyTo(feed).Cast<object>().ToList();
            // With $count=true, ApplyTo records the total on the request's OData properties, so
            // the count is read back from the request after ToList. Without $count it stays null.
            return (rows, request.ODataProperties().TotalCount);
        }

        /// <summary>An application parameter, as the desktop application's configuration stores it.</summary>
        private static void Parametre(ParametreConfigApplication parametre, int? valeurInt = null, string valeurText = null, bool? valeurBool = null)
        {
            // The upsert keys on code_parametre, so a second call for the same parameter
            // overwrites the first. Null arguments become DBNull, which clears a value, as for the
            // empty sender name. Nothing here rolls the row back, so it stays for later tests.
            using (var scope = Host.Scope())
                scope.Resolve<IDbContext>().Database.ExecuteSqlCommand(
                    "INSERT INTO application_configuration (code_parametre, valeur_int, valeur_text, valeur_bool, upsize_ts) VALUES (@p0, @p1, @p2, @p3, LOCALTIMESTAMP) " +
                    "ON CONFLICT (code_parametre) DO UPDATE SET valeur_int = @p1, valeur_text = @p2, valeur_bool = @p3, upsize_ts = LOCALTIMESTAMP",
                    (int)parametre, (object)valeurInt ?? DBNull.Value, (object)valeurText ?? DBNull.Value, (object)valeurBool ?? DBNull.Value);
        }

        /// <summary>
        /// Inserts a periodicity that starts at debut, with interval 1, day of month 1 and every
        /// weekday flag false, and returns its key. Tests that need another interval or day update
        /// the row afterwards.
        /// </summary>
        private static int Periodicite(IUnityContainer scope, TypePeriodicite type, DateTime debut)
            => Behind.Insert(scope, "periodicite", "code_periodicite", "code_type_periodicite, date_debut, periodicite, jourdumois, flundi, fmardi, fmercredi, fjeudi, fvendredi, fsamedi, fdimanche",
                "@p0, @p1, 1, 1, false, false, false, false, false, false, false", (short)type, debut);

        /// <summary>
        /// A saved open-data query (MC14_Requete), as the desktop application saves it: its SQL in a file,
        /// its export written as <paramref name="format"/> under <paramref name="dossier"/>.
        /// </summary>
        private static int Requete(IUnityContainer scope, string suffix, string sql, string dossier, string format = "CSV", TypePeriodicite periodicite = TypePeriodicite.AucunRepetitionAuDebut, DateTime? debut = null)
        {
            // The folder must exist before the SQL file is written into it. The same folder later
            // serves as the query's export folder and log folder.
            Directory.CreateDirectory(dossier);
            var fichierSql = Path.Combine(dossier, "requete.sql");
            // The query row stores the path of this file, not the SQL text, so the file has to
            // stay until the catalogue or the job has read it.
            File.WriteAllText(fichierSql, sql);
            // The collectivity, source and theme get labels built from the suffix, so two queries
            // saved with different suffixes never share these rows.
            var collectivite = Behind.Tiers(scope, "Commune " + suffix).Id;
            var source = Behind.Insert(scope, "mc14_source", "code_src", "libelle", "@p0", "Source " + suffix);
            var theme = Behind.Insert(scope, "mc14_thematique", "code_theme", "libelle", "@p0", "Thème " + suffix);
            // Without debut, the periodicity starts tomorrow, so a planned run does not fire
            // during the test. With debut, that moment also sets the export hour below.
            var periode = Periodicite(scope, periodicite, debut ?? DateTime.Now.AddDays(1));
            // heure_export counts minutes since midnight: a start at 14:05 gives 14*60+5 = 845.
            // @p8 is the SQL file path and @p9 the export name 'export'+suffix, with no extension.
            // @p10 is bound twice, as the export folder and as the log folder.
            return Behind.Insert(scope, "mc14_requete", "code_rqt",
                "code_tiers_collectivite, identifiant, titre, description, code_theme, code_src, producteur, producteur_siret, couverture_spaciale, couv_spat_maille, couv_temp_fin, fmaj_auto_date_fin, " +
                "date_premiere_publication, date_maj, freq_maj, mot_cles, code_licence, format_sortie, url, nombre_ressources, code_periodicite, heure_export, requete_export, fichier_export, chemin_export, " +
                "fsansentete, fgenerer_fpj, fenvoyererreurparmail, repertoire_log",
                "@p0, @p1, @p2, 'Jeu de test', @p3, @p4, 'Commune', '00000000000000', 'Commune', 0, LOCALTIMESTAMP, false, LOCALTIMESTAMP, LOCALTIMESTAMP, 0, '', 0, @p5, '', 1, @p6, @p7, @p8, @p9, @p10, false, false, false, @p10",
                collectivite, "ID" + suffix, "Titre " + suffix, theme, source, format, periode, (debut ?? DateTime.Now).Hour * 60 + (debut ?? DateTime.Now).Minute, fichierSql, "export" + suffix, dossier);
        }

        /// <summary>The export file the job writes: the code joins folder and name with a backslash, which Mono keeps in the name.</summary>
        private static string Export(string dossier, string suffix, string extension)
        {
            // Looks first for the file inside the folder. If it is absent, the name is the folder
            // path, a backslash and the file name, held as one file in the temp folder. Nettoyer's
            // wildcard also removes that file.
            var slash = Path.Combine(dossier, "export" + suffix + extension);
            return File.Exists(slash) ? slash : dossier + "\\export" + suffix + extension;
        }

        /// <summary>The lines of the export once the job has written it whole (read while it writes, it is locked or short).</summary>
        private static string[] Exporte(string dossier, string suffix)
        {
            // Polls every 50 ms for up to 20 seconds. An IOException, from a missing or locked
            // file, is swallowed only before the deadline. After the deadline the exception
            // propagates, or whatever lines were read are returned.
            for (var fin = DateTime.Now.AddSeconds(20); ; System.Threading.Thread.Sleep(50))
                try
                {
                    var lignes = File.ReadAllLines(Export(dossier, suffix, ".csv"));
                    // Two lines are the header plus one row, the shape of every export awaited in
                    // these tests. Any other length is returned only at the deadline, so the
                    // caller's assertion shows what was actually written.
                    if (lignes.Length == 2 || DateTime.Now > fin)
                        return lignes;
                }
                catch (IOException) when (DateTime.Now < fin)
                {
                }
        }

        /// <summary>
        /// One folder per suffix under the temp path. Nettoyer matches the same name prefix.
        /// </summary>
        private static string Dossier(string suffix) => Path.Combine(Path.GetTempPath(), "dalrozo-opendata-" + suffix);

        /// <summary>Removes the query's folder and the files named after it (the job's backslash paths).</summary>
        private static void Nettoyer(string suffix)
        {
            // Deletes the loose files whose names begin with the folder path, which is where
            // backslash-joined export files land. Where the join yields a real subfolder, these
            // files sit inside the folder and this pattern matches nothing.
            foreach (var fichier in Directory.GetFiles(Path.GetTempPath(), "dalrozo-opendata-" + suffix + "*"))
                File.Delete(fichier);
            // The recursive delete removes the SQL file, the exports and the logs together.
            if (Directory.Exists(Dossier(suffix)))
                Directory.Delete(Dossier(suffix), true);
        }

        /// <summary>
        /// Goes through the host's full HTTP pipeline, so the check that runs before the feed's
        /// controller is exercised.
        /// </summary>
        [Fact]
        public void ODataFeedWithoutLicenceIsRefusedThroughTheHost()
        {
            var login = "od" + Behind.Suffix();
            Host.CreateUser(login, "secret");

            var response = Host.Client(login, "secret").GetAsync("odata/CommandeOData").Result;

            // The refusal comes back as a server error, and the body holds no OData 'value' array,
            // so no order rows are returned to the caller.
            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.DoesNotContain("value", response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void OrderFeedAppliesFilterSelectAndCount()
        {
            var suffix = Behind.Suffix();
            using (var scope = Behind.Scope("od" + suffix))
            {
                // Two orders are created, the second with an X-prefixed suffix, so the $filter on
                // 'GF' plus the suffix has to select only the first.
                var commande = Behind.Commande(scope, suffix);
                Behind.Commande(scope, "X" + suffix);

                // $select keeps only Id and NumeroEngagement, so the row comes back as a select
                // wrapper, not as the DTO, and the property used by the filter is missing from it.
                var (rows, count) = OData(Behind.Controller<CommandeODataController>(scope).Get(), "$filter=NumeroCommandeCompta eq 'GF" + suffix + "'&$select=Id,NumeroEngagement&$count=true");

                // The count is the total of the filtered set, here 1, not the size of the whole
                // feed.
                Assert.Equal(1, count);
                var row = ((ISelectExpandWrapper)rows.Single()).ToDictionary();
                Assert.Equal(commande, row["Id"]);
                Assert.Equal("ENG" + suffix, row["NumeroEngagement"]);
                Assert.False(row.ContainsKey("NumeroCommandeCompta"));
            }
        }

        [Fact]
        public void ServiceFaitSetsTheStateAndDateOfTheDelivery()
        {
            var suffix = Behind.Suffix();
            using (var scope = Behind.Scope("od" + suffix))
            {
                // The delivery starts with state 0 and no service-done date, so both values
                // asserted below can only come from the action.
                var livraison = Behind.Insert(scope, "livraison_commande", "code_liv", "date_de_livraison, code_cde, code_etat_servfait, numero_de_livraison", "LOCALTIMESTAMP, @p0, 0, @p1", Behind.Commande(scope, suffix), "L" + suffix);

                // The controller is built for a POST request. The action reads its state from the
                // parameter named code_etat_service_fait.
                var response = Behind.Controller<LivraisonODataController>(scope, HttpMethod.Post).ServiceFait(livraison, new ODataActionParameters { { "code_etat_service_fait", 1 } });

                // Created is the status the action answers on success.
                Assert.Equal(HttpStatusCode.Created, response.StatusCode);
                // AsNoTracking reads the stored row from the database instead of an instance the
                // context may already track.
                var stored = scope.Resolve<IDbContext>().Set<BonDeLivraison>().AsNoTracking().Single(l => l.Id == livraison);
                Assert.Equal(1, (int)stored.EtatServiceFait);
                // One minute either side of now allows for the time between the action and this
                // check.
                Assert.InRange(stored.DateServiceFait.Value, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            }
        }

        [Fact]
        public void StoreFeedListsAStore()
        {
            var suffix = Behind.Suffix();
            using (var scope = Behind.Scope("od" + suffix))
            {
                // The store is linked to a collectivity of its own, and its label carries the
                // suffix that the filter below matches.
                var magasin = Behind.Insert(scope, "magasin", "code_magasin", "libelle, code_tiers_collectivite", "@p0, @p1", "Magasin " + suffix, Behind.Tiers(scope, "Commune " + suffix).Id);

                var (rows, count) = OData(Behind.Controller<Data.SelfHosting.OdataControllers.Magasins.MagasinODataController>(scope).Get(), "$filter=Libelle eq 'Magasin " + suffix + "'&$count=true");

                Assert.Equal(1, count);
                // Without $select, each row is the DTO itself, so it casts directly.
                Assert.Equal(magasin, ((Data.DTOs.Odata.Stock.MagasinOdataDTO)rows.Single()).Id);
            }
        }

        [Fact]
        public void InterventionFeedCreatesAnInterventionAndReadsItBack()
        {
            var suffix = Behind.Suffix();
            Host.CreateUser("od" + suffix, "secret");
            using (var scope = Behind.Scope("od" + suffix))
            {
                var demandeur = Behind.Tiers(scope, "Demandeur " + suffix);
                // The posted DTO names an existing tiers as requester, by id and name, and has the
                // Envoyee state.
                var dto = new InterventionOdataDTO { Objet = "Vitre " + suffix, DateDeLaDemande = DateTime.Now, EtatDemande = EtatDemande.Envoyee, TiersDemandeur = new Data.DTOs.Odata.Ressources.TiersOdataDTO { Id = demandeur.Id, Nom = demandeur.Nom } };

                var response = Behind.Controller<InterventionODataController>(scope, HttpMethod.Post).Post(dto);

                Assert.Equal(HttpStatusCode.Created, response.StatusCode);
                // The id comes from the created entity in the response body. Filtering the Get
                // feed on it shows the row was stored and is listed.
                var id = response.Content.ReadAsAsync<InterventionOdataDTO>().Result.Id;
                var (rows, _) = OData(Behind.Controller<InterventionODataController>(scope).Get(), "$filter=Id eq " + id);
                Assert.Equal("Vitre " + suffix, ((InterventionOdataDTO)rows.Single()).Objet);
            }
        }

        [Fact]
        public void CharacteristicCategoryFeedListsACategory()
        {
            var suffix = Behind.Suffix();
            using (var scope = Behind.Scope("od" + suffix))
            {
                // The category is active (factif true), and masq_type_patrimoine holds the integer
                // value of the building asset type.
                var categorie = Behind.Insert(scope, "categoriecaracteristique", "code_cat", "libelle, masq_type_tiers, masq_type_patrimoine, masq_type_autre, ordre, factif", "@p0, 0, @p1, 0, 0, true", "Toiture " + suffix, (int)TypePatrimoine.Batiment);

                var (rows, _) = OData(Behind.Controller<CategorieCaracteristiqueODataController>(scope).Get(), "$filter=Libelle eq 'Toiture " + suffix + "'");

                Assert.Equal(categorie, ((CategorieCaracteristiqueOdataDTO)rows.Single()).Id);
            }
        }

        [Fact]
        public void EquipmentOpenDataFeedListsABuildingThroughTheHost()
        {
            var suffix = Behind.Suffix();
            var login = "od" + suffix;
            Host.CreateUser(login, "secret");
            using (var scope = Behind.Scope(login))
                Behind.Batiment(scope, "EQ" + suffix);

            // The client is created with the DalrozoMobile name as its third argument, as in the
            // other host feed tests of this class.
            var response = Host.Client(login, "secret", "DalrozoMobile").GetAsync("odata/EquipementOData").Result;

            // The building's label appearing in the JSON body is enough to show it was listed.
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            Assert.Contains("Bâtiment EQ" + suffix, response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void InvoiceLineContractYearAndAssetTypeCarryTheirStoredValuesThroughTheHost()
        {
            var suffix = Behind.Suffix();
            var login = "od" + suffix;
            Host.CreateUser(login, "secret");
            int facture, marche, exercice, batiment;
            using (var scope = Behind.Scope(login))
            {
                // The supplier and the collectivity are added as entities. The invoice, its line,
                // the contract and its year go in by SQL. Their keys are kept outside the scope
                // for the HTTP checks that follow.
                var fournisseur = Behind.Add(scope, new Data.Models.Ressources.Fournisseur { Type = Data.Models.Ressources.TypeTiers.Fournisseur, Nom = "Fournisseur " + suffix, Actif = true, InsizeTs = DateTime.Now }).Id;
                var collectivite = Behind.Add(scope, new Data.Models.Ressources.Collectivite { Type = Data.Models.Ressources.TypeTiers.Collectivite, Nom = "Commune " + suffix, Actif = true, InsizeTs = DateTime.Now }).Id;
                facture = Behind.Insert(scope, "facture_commande", "code_fact", "date_facture, code_etat_facture, code_etat_comptable, code_tiers_fournisseur, code_type_facture", "LOCALTIMESTAMP, 0, 0, @p0, 0", fournisseur);
                Behind.Insert(scope, "facturecommande_ligne", "code_fact_ligne", "code_fact, qte_fact, remise_ligne_fact, remise_globale_fact, prix_ht_fact, taux_de_tva", "@p0, 1, 0, 0, 10, 20", facture);
                marche = Behind.Insert(scope, "marche", "code_marche", "date_de_notification, code_tiers_collectivite, code_tiers_fournisseur", "LOCALTIMESTAMP, @p0, @p1", collectivite, fournisseur);
                exercice = Behind.Insert(scope, "marche_exercice", "code_marche_ex", "date_debut, date_fin, encours, code_marche, code_tiers_fournisseur", "LOCALTIMESTAMP, LOCALTIMESTAMP, true, @p0, @p1", marche, fournisseur);
                batiment = Behind.Batiment(scope, "TP" + suffix).Id;
            }
            // These requests go through the host, so $expand and $filter are applied by the real
            // OData pipeline and serialised to JSON.
            var client = Host.Client(login, "secret", "DalrozoMobile");
            // Single throws if the filter matched no entity or several, so each call also asserts
            // exactly one match.
            JToken Get(string url) => JObject.Parse(client.GetAsync(url).Result.Content.ReadAsStringAsync().Result)["value"].Single();

            // Each expanded child must point back to what it was inserted under: the line's IdFact
            // is the invoice key, and the contract lists the year inserted for it.
            Assert.Equal(facture, (int)Get("odata/FactureOData?$expand=Lignes&$filter=Id eq " + facture)["Lignes"].Single()["IdFact"]);
            Assert.Equal(exercice, (int)Get("odata/MarcheOData?$expand=MarcheExercice&$filter=Id eq " + marche)["MarcheExercice"].Single()["Id"]);
            // The building's TypePatrimoineId is the stored integer value of the Batiment type.
            Assert.Equal((int)TypePatrimoine.Batiment, (int)Get("odata/PatrimoineOData?$filter=Id eq " + batiment)["TypePatrimoineId"]);
        }

        [Fact]
        public void RoadPostedToTheFeedIsListedWithItsNatureAndParentThroughTheHost()
        {
            var suffix = Behind.Suffix();
            var login = "od" + suffix;
            Host.CreateUser(login, "secret");
            NaturePatrimoine nature;
            using (var scope = Behind.Scope(login))
                nature = Behind.Nature(scope, "Rue " + suffix, TypePatrimoine.Voirie);
            var client = Host.Client(login, "secret", "DalrozoMobile");
            // A road as the feed lists it with $expand: its nature and its assignment under its parent (none for a root).
            int Post(string libelle, int? pere) => (int)JObject.Parse(client.PostAsync("odata/VoirieOData2", new StringContent(JsonConvert.SerializeObject(new
            {
                Libelle = libelle, DateEntree = "2024-01-01T00:00:00Z", TimeStamp = "2024-01-01T00:00:00Z", LibelleNaturePatrimoine = nature.Libelle, NaturePatrimoine = new { nature.Id, nature.Libelle },
                Affectations = new[] { new { PatrimoinePereId = pere, DateDebut = "2024-01-01T00:00:00Z", Quantite = 1, CodeComplet = ".", LibelleComplet = libelle, Niveau = pere == null ? 1 : 2 } }
            }), Encoding.UTF8, "application/json")).Result.Content.ReadAsStringAsync().Result)["Id"];

            // The district is posted first as a root, with no parent and level 1, so that its
            // returned id can be the street's parent at level 2.
            var quartier = Post("Quartier " + suffix, null);
            var voie = Post("Rue des Lilas " + suffix, quartier);

            // $expand returns the nature and the assignments inline. Without it, the nested
            // objects would be absent from the JSON.
            var listee = JObject.Parse(client.GetAsync("odata/VoirieOData2?$expand=Affectations,NaturePatrimoine&$filter=Id eq " + voie).Result.Content.ReadAsStringAsync().Result)["value"].Single();
            Assert.Equal(nature.Id, (int)listee["NaturePatrimoine"]["Id"]);
            Assert.Equal(quartier, (int)listee["Affectations"].Single()["PatrimoinePereId"]);
            // The posted CodeComplet was a single dot. The stored code is rebuilt from the
            // ancestry as dot-separated ids: a district 12 and a street 15 give ".12.15.".
            Assert.Equal("." + quartier + "." + voie + ".", (string)listee["Affectations"].Single()["CodeComplet"]);
        }

        [Fact]
        public void FleetFeedListsAVehicle()
        {
            var suffix = Behind.Suffix();
            using (var scope = Behind.Scope("od" + suffix))
            {
                // The vehicle is added through the entity model with one assignment that starts a
                // year ago, with quantity 1, so the assignment is saved with it.
                var vehicule = Behind.Add(scope, new Data.Models.ParcAuto.Vehicule
                {
                    Libelle = "Camion " + suffix, LibelleComplet = "Camion " + suffix, DateEntree = DateTime.Now.AddYears(-1),
                    Affectations = new List<PatrimoineAffectation> { new PatrimoineAffectation { DateDebut = DateTime.Now.AddYears(-1), Quantite = 1 } },
                });

                var (rows, _) = OData(Behind.Controller<Data.SelfHosting.OdataControllers.ParcAuto.VehiculeODataController>(scope).Get(), "$filter=Id eq " + vehicule.Id);

                // Filtering on the new id must return exactly this vehicle as the fleet DTO.
                Assert.Equal(vehicule.Id, ((Data.DTOs.Odata.ParcAuto.VehiculeOdataDTO)rows.Single()).Id);
            }
        }

        [Fact]
        public void SavedQueryRunsNowAndAnswersItsRows()
        {
            var suffix = Behind.Suffix();
            var login = "od" + suffix;
            Host.CreateUser(login, "secret");
            int requete;
            using (var scope = Behind.Scope(login))
                requete = Requete(scope, suffix, "SELECT 'Rozoy' AS commune\nUNION ALL\nSELECT 'Sancy'", Dossier(suffix));
            var client = Host.Client(login, "secret");

            // The same saved query is fetched three ways. Each call runs the SQL file at request
            // time.
            var json = JArray.Parse(client.GetAsync("api/Catalogue/JeuDeDonneeJSON/" + requete).Result.Content.ReadAsStringAsync().Result);
            var csv = client.GetAsync("api/Catalogue/JeuDeDonneeCSV/" + requete + "?format=csv").Result.Content.ReadAsStringAsync().Result;
            var xml = client.GetAsync("api/Catalogue/JeuDeDonneeXML/" + requete).Result.Content.ReadAsStringAsync().Result;

            // The assertions expect the rows in the order the UNION ALL lists them.
            Assert.Equal(new[] { "Rozoy", "Sancy" }, json.Select(r => (string)r["commune"]));
            // Splitting on both CR and LF and dropping empty entries accepts either line ending
            // and a trailing newline. The first line is the header, taken from the column alias.
            Assert.Equal(new[] { "commune", "Rozoy", "Sancy" }, csv.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            Assert.Contains("Sancy", xml);
            // A value holding the separator and quotes is quoted, its quotes doubled.
            using (var scope = Behind.Scope(login))
                requete = Requete(scope, suffix + "q", "SELECT 'Rue \"du Pont\"; 3' AS adresse", Dossier(suffix));
            // The second query reuses the folder under a q-suffixed name, and its single value
            // holds quotes and a semicolon.
            csv = client.GetAsync("api/Catalogue/JeuDeDonneeCSV/" + requete + "?format=csv").Result.Content.ReadAsStringAsync().Result;
            // Worked case: Rue "du Pont"; 3 is written inside enclosing quotes, with each inner
            // quote doubled, as "Rue ""du Pont""; 3".
            Assert.Equal(new[] { "adresse", "\"Rue \"\"du Pont\"\"; 3\"" }, csv.Split(new[] { '\r', '\n' }, StringSplitOptions.RemoveEmptyEntries));
            // Runs only once every assertion above has passed.
            Nettoyer(suffix);
        }

        [Fact]
        public void ScheduledQueryRunsAndWritesItsFileAndUnschedulingRemovesIt()
        {
            var suffix = Behind.Suffix();
            var login = "od" + suffix;
            Host.CreateUser(login, "secret");
            var dossier = Dossier(suffix);
            int requete;
            using (var scope = Behind.Scope(login))
            {
                // Saved before it, a query whose error mails cannot be set up (sender name on, but empty).
                var enPanne = Requete(scope, suffix + "e", "SELECT 1", dossier);
                // Error mails are switched on for the first query only. During Initialiser below,
                // that query's mail setup meets an active but empty sender name, and the second
                // query must still be run and scheduled.
                scope.Resolve<IDbContext>().Database.ExecuteSqlCommand("UPDATE mc14_requete SET fenvoyererreurparmail = true WHERE code_rqt = @p0", enPanne);
                // The start is three seconds from now, so the single run fires shortly after
                // planning, at that moment's hour and minute.
                requete = Requete(scope, suffix, "SELECT 'Rozoy' AS commune", dossier, debut: DateTime.Now.AddSeconds(3));
            }
            // A plain client without the mobile name serves the catalogue endpoints, as in the
            // test above.
            var client = Host.Client(login, "secret");

            // The query planned once is exported at its time.
            Assert.Equal("\"Ajout de la planification réussi.\"", client.GetAsync("api/Catalogue/PlanifierRequete/" + requete).Result.Content.ReadAsStringAsync().Result);
            // The job is registered under the query key as a string, which is the name GetSchedule
            // looks up.
            Assert.NotNull(JobManager.GetSchedule(requete.ToString()));
            // Exporte waits up to 20 seconds for the run planned three seconds ahead.
            Assert.Equal(new[] { "commune", "Rozoy" }, Exporte(dossier, suffix));

            // The answers are JSON-serialised strings, hence the escaped quotes in the expected
            // text.
            Assert.Equal("\"Suppression de la planification réussie.\"", client.GetAsync("api/Catalogue/SupprimerRequete/" + requete).Result.Content.ReadAsStringAsync().Result);
            Assert.Null(JobManager.GetSchedule(requete.ToString()));

            // The registry as the host starts it runs every saved query once and schedules it; the host then
            // removes the observer alerts (off, none planned) and the query is still exported at its next time.
            File.Delete(Export(dossier, suffix, ".csv"));
            // The start moves five seconds ahead, so that after rescheduling the next run falls
            // within Exporte's wait.
            using (var scope = Behind.Scope(login))
                scope.Resolve<IDbContext>().Database.ExecuteSqlCommand("UPDATE periodicite SET date_debut = @p0 WHERE code_periodicite = (SELECT code_periodicite FROM mc14_requete WHERE code_rqt = @p1)", DateTime.Now.AddSeconds(5), requete);
            // Resolved from the host's root container, not from a per-login scope.
            var registre = Host.Configuration.Container.Resolve<IScheduledAlertesRegistry>();
            // The sender-name settings are changed only around Initialiser: active with an empty
            // name while it runs, then switched off again so later tests find them off.
            Parametre(ParametreConfigApplication.MessagerieNomEmetteurActif, valeurBool: true);
            Parametre(ParametreConfigApplication.MessagerieNomEmetteur);
            Host.Configuration.Container.Resolve<IScheduledJobRegistry>().Initialiser();
            Parametre(ParametreConfigApplication.MessagerieNomEmetteurActif, valeurBool: false);
            // The file deleted above is back as soon as Initialiser returns, with no wait, so the
            // immediate run finishes before the call returns.
            Assert.True(File.Exists(Export(dossier, suffix, ".csv")));
            Assert.NotNull(JobManager.GetSchedule(requete.ToString()));
            File.Delete(Export(dossier, suffix, ".csv"));
            // The export that follows this call shows that removing the alerts leaves the query's
            // job scheduled.
            Assert.Equal("OK", registre.SupprimerAlertes());
            Assert.Equal(new[] { "commune", "Rozoy" }, Exporte(dossier, suffix));
            // Unplans the query so that the process-wide JobManager keeps no job for it after this
            // test.
            client.GetAsync("api/Catalogue/SupprimerRequete/" + requete).Wait();
            Nettoyer(suffix);
        }

        [Fact]
        public void PlannedQueryRepeatsAtTheIntervalOfItsPeriodicity()
        {
            var suffix = Behind.Suffix();
            var login = "od" + suffix;
            Host.CreateUser(login, "secret");
            var client = Host.Client(login, "secret");
            // Saves a query of the given type, sets its interval and day of month, plans it, then
            // unplans it. It returns the schedule object captured in between, which the assertions
            // below still query after the job is removed.
            Schedule Planifie(TypePeriodicite type, int valeur, int jourDuMois)
            {
                int requete;
                using (var scope = Behind.Scope(login))
                {
                    // The type is added to the suffix, so each call gets its own rows and its own
                    // export name within the shared folder.
                    requete = Requete(scope, suffix + type, "SELECT 'Rozoy' AS commune", Dossier(suffix), periodicite: type);
                    // Requete always inserts interval 1 and day 1. This update sets the wanted
                    // values before planning reads them.
                    scope.Resolve<IDbContext>().Database.ExecuteSqlCommand("UPDATE periodicite SET periodicite = @p0, jourdumois = @p1 WHERE code_periodicite = (SELECT code_periodicite FROM mc14_requete WHERE code_rqt = @p2)", valeur, jourDuMois, requete);
                }
                client.GetAsync("api/Catalogue/PlanifierRequete/" + requete).Wait();
                var schedule = JobManager.GetSchedule(requete.ToString());
                client.GetAsync("api/Catalogue/SupprimerRequete/" + requete).Wait();
                return schedule;
            }

            // Every 2 days, every year on today's date, every 2 months on the 10th.
            Assert.Equal(DateTime.Today.AddDays(2), Planifie(TypePeriodicite.PeriodiqueJourEnJour, 2, 1).After(DateTime.Now, DateTime.Now).Value.Date);
            // Only dates are compared, so the export hour taken from the start does not matter.
            // Yearly with interval 1 gives today's date one year on, just as interval 2 in days
            // gives today plus two.
            Assert.Equal(DateTime.Today.AddYears(1), Planifie(TypePeriodicite.PeriodiqueAnneeEnAnnee, 1, 1).After(DateTime.Now, DateTime.Now).Value.Date);
            // A monthly periodicity every 2 months, on day 10.
            var mensuelle = Planifie(TypePeriodicite.PeriodiqueMoisEnMois, 2, 10);
            // NextRun falls on the 10th whatever today's day is.
            Assert.Equal(10, mensuelle.NextRun.Value.Day);
            // Asking for the run after NextRun itself gives NextRun plus two months: the 10th of
            // one month is followed by the 10th two months later.
            Assert.Equal(mensuelle.NextRun.Value.AddMonths(2), mensuelle.After(mensuelle.NextRun.Value, mensuelle.NextRun.Value));
            Nettoyer(suffix);
        }

        [Fact]
        public void AdHocQueryAnswersItsRowsOrTheDatabaseError()
        {
            var login = "od" + Behind.Suffix();
            Host.CreateUser(login, "secret");
            var client = Host.Client(login, "secret");

            // The SQL travels in the query string. EscapeDataString encodes '+' as %2B, which
            // would otherwise be read as a space and turn 2+3 into 2 3.
            var rows = JArray.Parse(client.GetAsync("api/Query/ExecuteQuery?query=" + Uri.EscapeDataString("SELECT 2+3 AS total")).Result.Content.ReadAsStringAsync().Result);
            var error = client.GetAsync("api/Query/ExecuteQuery?query=" + Uri.EscapeDataString("SELEC 1")).Result;

            // Columns come back keyed by their aliases, so 2+3 appears as total with the value 5.
            Assert.Equal(5, (int)rows.Single()["total"]);
            Assert.Equal(HttpStatusCode.InternalServerError, error.StatusCode);
            // The error body starts with the PostgreSQL error code and message, here the
            // syntax-error code raised by the misspelled SELEC.
            Assert.StartsWith("42601: syntax error", error.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void AlertDigestReachesTheSmtpServerWithTheUsersAlerts()
        {
            var suffix = Behind.Suffix();
            var login = "od" + suffix;
            var email = login + "@mairie.example";
            var userId = Host.CreateUser(login, "secret");
            // A local SMTP listener with a port of its own. That port is written into the settings
            // below, so the mailer connects to it.
            using (var smtp = new SmtpServer())
            {
                // These settings stay in the shared table after the test. The last request relies
                // on nothing listening any more at this host and port.
                Parametre(ParametreConfigApplication.SmtpServeur, valeurText: "127.0.0.1");
                Parametre(ParametreConfigApplication.SmtpPort, valeurInt: smtp.Port);
                Parametre(ParametreConfigApplication.Ssl, valeurBool: false);
                // Both flags are set explicitly, since their previous values in the shared table
                // depend on earlier runs.
                Parametre(ParametreConfigApplication.SenderEmailActif, valeurBool: false);
                Parametre(ParametreConfigApplication.NotificationsEmailViaInterfaceeV6, valeurBool: false);
                using (var scope = Host.Scope())
                {
                    var database = scope.Resolve<IDbContext>().Database;
                    // The user needs an address to send to and the per-user notification flag
                    // turned on.
                    database.ExecuteSqlCommand("UPDATE utilisateur SET email = @p0 WHERE code_user = @p1", email, userId);
                    database.ExecuteSqlCommand("INSERT INTO utilisateur_configuration (code_user, code_parametre, valeur_bool, upsize_ts) VALUES (@p0, @p1, true, LOCALTIMESTAMP)",
                        userId, (int)ParametreConfigApplication.NotificationsEmailViaDalrozo);
                    // A daily, active alert of the user, due today with no anticipation days: the
                    // entry the digest is expected to list.
                    Behind.Insert(scope, "utilisateur_alertepersonnel", "code_uap", "libelle, date_prochain_controle, code_periodicite, nbjouranticipationalerte, factif, code_user",
                        "@p0, CURRENT_DATE, @p1, 0, true, @p2", "Extincteurs " + suffix, Periodicite(scope, TypePeriodicite.PeriodiqueJour, DateTime.Today), userId);
                }

                var response = Host.Client(login, "secret").GetAsync("api/Alertes/SendMails").Result;

                Assert.True(response.IsSuccessStatusCode);
                // Waits up to a minute and matches on the recipient only. mail.Data is the raw
                // message text that the alert label is searched in.
                var mail = smtp.WaitFor(m => m.To.Contains(email), TimeSpan.FromSeconds(60));
                Assert.NotNull(mail);
                Assert.Contains("Extincteurs " + suffix, mail.Data);
            }
            // With the SMTP server gone, the send failure is answered to the caller.
            Assert.Equal(HttpStatusCode.InternalServerError, Host.Client(login, "secret").GetAsync("api/Alertes/SendMails").Result.StatusCode);
        }

        [Fact]
        public void ObserverOfADueControlIsMailedAndTheAlertIsLogged()
        {
            var suffix = Behind.Suffix();
            var email = "obs" + suffix + "@mairie.example";
            using (var smtp = new SmtpServer())
            {
                // The observer mailer has its own SMTP and message settings. Each one is set, even
                // to empty, so values left by earlier runs do not change the message.
                Parametre(ParametreConfigApplication.EnvoyerMailSmtpServeurAdresse, valeurText: "127.0.0.1");
                Parametre(ParametreConfigApplication.EnvoyerMailSmtpServeurPort, valeurInt: smtp.Port);
                Parametre(ParametreConfigApplication.EnvoyerMailSmtpServeurIsSSLEnabled, valeurBool: false);
                Parametre(ParametreConfigApplication.EnvoyerMailSmtpServeurLogin);
                Parametre(ParametreConfigApplication.EnvoyerMailSmtpServeurPassword);
                Parametre(ParametreConfigApplication.EnvoyerMailPersonnaliser, valeurBool: false);
                Parametre(ParametreConfigApplication.EnvoyerMailAdresse);
                Parametre(ParametreConfigApplication.EnvoyerMailDisplayName);
                Parametre(ParametreConfigApplication.EnvoyerMailJeton, valeurBool: false);
                Parametre(ParametreConfigApplication.EnvoyerMailObjet, valeurText: "Contrôles à prévoir");
                Parametre(ParametreConfigApplication.EnvoyerMailCorps, valeurText: "Bonjour,");
                Parametre(ParametreConfigApplication.LibelleMonAsterCourt, valeurText: "Patrimoine");
                int alerte;
                using (var scope = Behind.Scope("od" + suffix))
                {
                    var qualification = Behind.Add(scope, new Data.Models.Ressources.Qualification { Libelle = "Q " + suffix });
                    // The observer is an active agent with a qualification. The address row
                    // created next carries its mail, linked through TiersAdresse.
                    var observateur = Behind.Add(scope, new Data.Models.Ressources.Agent { Type = Data.Models.Ressources.TypeTiers.Agent, Nom = "Observateur " + suffix, Actif = true, InsizeTs = DateTime.Now, QualificationId = qualification.Id, UpsizeTs = DateTime.Now });
                    var adresse = Behind.Add(scope, new Data.Models.References.Adresse { CodeTypeAdresse = 1, Email = email });
                    Behind.Add(scope, new Data.Models.Ressources.TiersAdresse { TiersId = observateur.Id, AdresseId = adresse.Id });
                    var vehicule = Behind.Add(scope, new Data.Models.ParcAuto.Vehicule
                    {
                        Libelle = "Nacelle " + suffix, LibelleComplet = "Nacelle " + suffix, DateEntree = DateTime.Now.AddYears(-1),
                        Affectations = new List<PatrimoineAffectation> { new PatrimoineAffectation { DateDebut = DateTime.Now.AddYears(-1), Quantite = 1 } },
                    });
                    // The category, the model and the control tie things together: the vehicle
                    // gets an alertable control on this model, due today with no anticipation. The
                    // observer's alert on the same model is what the job is expected to find.
                    var categorie = Behind.Insert(scope, "categorieetatcontrole", "code_cec", "libelle_categorie, masq_type_patrimoine", "@p0, 0", "Etats " + suffix);
                    var modele = Behind.Insert(scope, "modelecontrole", "code_mco", "libelle, code_cec, code_type_controle, masq_type_patrimoine, mask_type_bon, fpersonnalisermail", "@p0, @p1, 0, 0, 0, false", "Levage " + suffix, categorie);
                    Behind.Insert(scope, "patrimoinecontrole_affectation", "code_pco", "code_pa, code_mco, falertable, date_debut, date_prochain_controle, nbjouranticipationalerte, compteuranticipationalerte, nbcontroleseffectues",
                        "@p0, @p1, true, @p2, CURRENT_DATE, 0, 0, 0", vehicule.Id, modele, DateTime.Today.AddYears(-1));
                    // The alert key is kept to check afterwards that a log row refers to it.
                    alerte = Behind.Insert(scope, "roletiers_alertecontrole", "code_tac", "code_mco, code_tiers_observateur, nbjouranticipationalerte, compteuranticipationalerte, factif", "@p0, @p1, 0, 0, true", modele, observateur.Id);
                }

                // The job the daily schedule runs, resolved in its own scope as the registry resolves it.
                using (var scope = Host.Scope())
                    scope.Resolve<IAlertesJob>().Execute();

                // Allows 30 seconds for the mail to reach the listener after Execute returns.
                var mail = smtp.WaitFor(m => m.To.Contains(email), TimeSpan.FromSeconds(30));
                Assert.NotNull(mail);
                Assert.Contains("Nacelle " + suffix, mail.Data);
                // A fresh scope reads the log, so the query goes to the database rather than to a
                // context used before the job ran.
                using (var scope = Host.Scope())
                    Assert.True(scope.Resolve<IDbContext>().Set<RoleTiersAlerteControleLog>().Any(l => l.RoleTiersAlerteControleId == alerte));
            }
        }

        [Fact]
        public void DailyObserverMailingIsPlannedThenRemoved()
        {
            var login = "od" + Behind.Suffix();
            Host.CreateUser(login, "secret");
            var client = Host.Client(login, "secret");
            try
            {
                // The send time is in minutes since midnight: 7*60+30 = 450, that is 07:30.
                Parametre(ParametreConfigApplication.AlerteObservateurHeureEnvoiMail, valeurInt: 7 * 60 + 30);
                Parametre(ParametreConfigApplication.AlerteObservateurActif, valeurBool: true);
                // The same endpoint plans or removes the 'Alertes' job, depending on the active
                // flag at the time of the call.
                var planifie = JObject.Parse(client.GetAsync("api/SchedulerAlertes").Result.Content.ReadAsStringAsync().Result);
                Assert.True((bool)planifie["Success"]);
                Assert.NotNull(JobManager.GetSchedule("Alertes"));

                Parametre(ParametreConfigApplication.AlerteObservateurActif, valeurBool: false);
                var retire = JObject.Parse(client.GetAsync("api/SchedulerAlertes").Result.Content.ReadAsStringAsync().Result);
                // With the flag off, the answer's Retour field reports that the planning was
                // removed.
                Assert.Equal("OK : Suppression de la planification réussie.", (string)retire["Retour"]);
                Assert.Null(JobManager.GetSchedule("Alertes"));
            }
            finally
            {
                // Starts the shared scheduler again in every case, so later tests that plan jobs
                // find it running whatever state the endpoint left it in.
                JobManager.Start();
            }
        }

        [Fact]
        public void QuaritoSyncImportsAnAgentARoadAndABuilding()
        {
            var suffix = Behind.Suffix();
            Host.CreateUser("od" + suffix, "secret");
            using (var scope = Behind.Scope("od" + suffix))
            {
                // The natures of the road and the building are the application's reference data.
                Behind.Nature(scope, "Voie " + suffix, TypePatrimoine.Voirie);
                Behind.Nature(scope, "Enseignement " + suffix, TypePatrimoine.Batiment);
                // The referential (this test is its only user) holds one collectivity, service, agent, road and building.
                var quarito = scope.Resolve<Data.QUARITO.ITPMDbContext>().Database;
                // Emptying the referential tables makes the synchronised set exactly the rows
                // inserted below.
                quarito.ExecuteSqlCommand("DELETE FROM quarito.agent; DELETE FROM quarito.organigramme; DELETE FROM quarito.collectivite; DELETE FROM quarito.voie; DELETE FROM quarito.batiment");
                // Each domain gets a fresh load date. The upsert keeps a single row per domain
                // across runs.
                foreach (var domaine in new[] { "ORGANIGRAMME", "AGENT", "VOIRIE", "BATIMENT" })
                    quarito.ExecuteSqlCommand("INSERT INTO quarito.exploit (domaine, load_date) VALUES (@p0, LOCALTIMESTAMP) ON CONFLICT (domaine) DO UPDATE SET load_date = LOCALTIMESTAMP", domaine);
                quarito.ExecuteSqlCommand("INSERT INTO quarito.collectivite (cd_collectivite, lb_collectivite) VALUES (@p0, @p1)", "C" + suffix, "Ville " + suffix);
                quarito.ExecuteSqlCommand("INSERT INTO quarito.organigramme (cd_orga, cd_collectivite, lb_orga, lb_nature, lb_niveau) VALUES (@p0, @p1, @p2, 'Direction', '1')", "O" + suffix, "C" + suffix, "Direction " + suffix);
                // A workshop under the direction, with no collectivity code of its own.
                quarito.ExecuteSqlCommand("INSERT INTO quarito.organigramme (cd_orga, cd_collectivite, cd_orga_pere, lb_orga, lb_nature, lb_niveau) VALUES (@p0, NULL, @p1, @p2, 'Direction', '2')", "S" + suffix, "O" + suffix, "Atelier " + suffix);
                // The first agent names a qualification the application does not hold, and the
                // test only checks that the agent is imported.
                quarito.ExecuteSqlCommand("INSERT INTO quarito.agent (cd_agent, cd_orga, nom, prenom, lb_civilite, lb_qualification) VALUES (@p0, @p1, @p2, 'Jeanne', 'Mme', 'Technicienne')", "A" + suffix, "O" + suffix, "Martin" + suffix);
                // An agent with no first name, whose qualification the application already holds.
                var qualification = Behind.Add(scope, new Data.Models.Ressources.Qualification { Libelle = "Q " + suffix });
                // This qualification label matches the one just added, so the imported agent is
                // expected to point at its id.
                quarito.ExecuteSqlCommand("INSERT INTO quarito.agent (cd_agent, cd_orga, nom, prenom, lb_civilite, lb_qualification) VALUES (@p0, @p1, @p2, NULL, 'M', @p3)", "D" + suffix, "O" + suffix, "Durand" + suffix, "Q " + suffix);
                // The placeholders are numbered out of column order: @p3 is the nature label and
                // @p2 the commune, following the argument list.
                quarito.ExecuteSqlCommand("INSERT INTO quarito.voie (cd_voie, lb_voie, troncon, type_voie, lb_nature, code_postal, lb_commune) VALUES (@p0, @p1, '1', 'RUE', @p3, '02210', @p2)", "V" + suffix, "des Lilas " + suffix, "Ville " + suffix, "Voie " + suffix);
                quarito.ExecuteSqlCommand("INSERT INTO quarito.batiment (cd_bat, lb_batiment, lb_nature, numero, rue, code_postal, lb_commune, superficie) VALUES (@p0, @p1, @p3, '3', 'rue des Lilas', '02210', @p2, 420)", "B" + suffix, "Ecole " + suffix, "Ville " + suffix, "Enseignement " + suffix);

                // The referential is the master: the sync archives the top-level buildings and roads it does not
                // list, whoever created them. It runs in a transaction rolled back at the end, so that the tests
                // running meanwhile keep theirs.
                var db = scope.Resolve<IDbContext>();
                // The transaction belongs to the application context only. The referential rows
                // inserted above are outside it, which is why those tables are emptied first.
                using (((System.Data.Entity.DbContext)db).Database.BeginTransaction())
                {
                    // Runs the first synchronisation through the controller in the same scope,
                    // inside the transaction.
                    Behind.Controller<Data.SelfHosting.Controllers.Interfaces.QUARITO.QUARITOController>(scope).Synchronize();
                    // A second run, after the referential renamed the building: the imported rows are updated, not duplicated.
                    quarito.ExecuteSqlCommand("UPDATE quarito.batiment SET lb_batiment = @p0 WHERE cd_bat = @p1", "Lycée " + suffix, "B" + suffix);
                    // The referential is read afresh, as by the next request's context.
                    foreach (var entry in ((System.Data.Entity.DbContext)scope.Resolve<Data.QUARITO.ITPMDbContext>()).ChangeTracker.Entries().ToList())
                        entry.State = System.Data.Entity.EntityState.Detached;
                    // The second run must match the rows imported earlier, so the building keeps a
                    // single row and only its label changes.
                    Behind.Controller<Data.SelfHosting.Controllers.Interfaces.QUARITO.QUARITOController>(scope).Synchronize();

                    // The workshop has no collectivity code of its own, yet it is imported exactly
                    // once, with its referential code as Numero.
                    Assert.Equal(1, db.Set<Data.Models.Ressources.Service>().Count(t => t.Numero == "S" + suffix && t.Nom == "Atelier " + suffix));
                    Assert.Equal(1, db.Set<Data.Models.Ressources.Agent>().Count(t => t.Nom == "Martin" + suffix && t.Prenom == "Jeanne"));
                    Assert.Equal(qualification.Id, db.Set<Data.Models.Ressources.Agent>().Single(t => t.Nom == "Durand" + suffix && t.Prenom == null).QualificationId);
                    // The road's label contains its name with the suffix, and the road is imported
                    // only once across the two runs.
                    Assert.Equal(1, db.Set<Voirie>().Count(p => p.Libelle.Contains("des Lilas " + suffix)));
                    // AsNoTracking avoids reading back a tracked entity that still holds the first
                    // run's label. The list must hold a single building with the new label.
                    Assert.Equal(new[] { "Lycée " + suffix }, db.Set<Batiment>().AsNoTracking().Where(p => p.Libelle.Contains(suffix)).Select(p => p.Libelle).ToList());
                }
            }
        }
    }
}
