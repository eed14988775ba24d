/*
 * Drives the mobile app and barcode terminal endpoints end to end over HTTP against a hosted
 * server and its database, then checks both the responses and the stored rows. Fixtures are
 * written directly, as entities through Save in a short-lived container scope or as raw rows
 * through Insert, and results are read back through Read in fresh scopes. Mobile clients are told
 * apart by the DalrozoMobile product value, and terminal clients by a DalrozoCB User-Agent plus
 * the shared password. Unique suffixes keep each test's logins, numbers and labels apart, so rows
 * left by other tests or earlier runs do not collide.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Dalrozo.Data;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Mobilier;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Unity;
using Xunit;
using static Dalrozo.Tests.InterventionsData;

namespace Dalrozo.Tests
{
    /// <summary>
    /// Mobile and barcode jobs through HTTP, as the mobile app (X-Product DalrozoMobile) and the
    /// barcode terminal (User-Agent DalrozoCB, logged in through ConnectDalrozoCB) call them.
    /// </summary>
    public class MobileResourcesTests
    {
        /// <summary>
        /// Passed as the third argument of Host.Client for mobile clients; with it the licence
        /// check on api/Magasins lets requests through, and without it they fail with 500.
        /// </summary>
        private const string Mobile = "DalrozoMobile";
        /// <summary>The terminal's shared password (UtilisateursService.ConnectDalrozoCB).</summary>
        private const string CBPassword = "<CB_PASSWORD>";

        /// <summary>
        /// Eight hex characters from a fresh Guid (format N has no dashes), e.g. 3f2a9c1b, appended
        /// to logins, numbers and labels so they stay distinct across tests and runs.
        /// </summary>
        private static string Unique() => Guid.NewGuid().ToString("N").Substring(0, 8);

        /// <summary>
        /// Creates a new user on every call, so no two tests share a login or any user-scoped
        /// state.
        /// </summary>
        private static HttpClient MobileClient()
        {
            var login = "mob" + Unique();
            Host.CreateUser(login, "secret");
            return Host.Client(login, "secret", Mobile);
        }

        /// <summary>
        /// The login must already exist, and the password is always the shared terminal one rather
        /// than the user's own. The User-Agent is added on top of the product value because, as the
        /// login test shows, the shared password is refused without it.
        /// </summary>
        private static HttpClient CBClient(string login)
        {
            var client = Host.Client(login, CBPassword, "DalrozoCB");
            client.DefaultRequestHeaders.UserAgent.ParseAdd("DalrozoCB/1.0");
            return client;
        }

        /// <summary>
        /// Inserts the entity in its own scope and commits immediately, so generated ids are set on
        /// the returned object. Validation on save is switched off for this context, so entities
        /// with only the fields a test sets are still written.
        /// </summary>
        private static T Save<T>(T entity) where T : class
        {
            using (var scope = Host.Scope())
            {
                var context = scope.Resolve<IContext>();
                ((IDbContext)context).ValidateOnSaveEnabled = false;
                context.Insert(entity, false);
                context.SaveChanges();
                return entity;
            }
        }

        /// <summary>
        /// Runs the query in a fresh scope, so it sees committed data rather than entities cached
        /// by an earlier Save; callers that read plain rows add AsNoTracking as well.
        /// </summary>
        private static T Read<T>(Func<IDbContext, T> read)
        {
            using (var scope = Host.Scope())
                return read(scope.Resolve<IDbContext>());
        }

        /// <summary>
        /// Fails the test with the URL, status and body unless the answer is 200. The body is
        /// parsed as any JSON value: an array, an object, or a scalar such as a count or a string.
        /// </summary>
        private static JToken Get(HttpClient client, string url)
        {
            var response = client.GetAsync(url).Result;
            var body = response.Content.ReadAsStringAsync().Result;
            Assert.True(response.StatusCode == HttpStatusCode.OK, url + ": " + response.StatusCode + " " + body);
            return JToken.Parse(body);
        }

        /// <summary>
        /// Serializes any object with Json.NET into a UTF-8 JSON body. The response is returned
        /// whatever its status, so tests can assert on error codes and messages.
        /// </summary>
        private static HttpResponseMessage Send(HttpClient client, HttpMethod method, string url, object body)
            => client.SendAsync(new HttpRequestMessage(method, url) { Content = new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json") }).Result;

        /// <summary>
        /// Expects 201 Created. A null or empty body returns null instead of failing to parse,
        /// which is why some callers ignore the result.
        /// </summary>
        private static JObject SendCreated(HttpClient client, HttpMethod method, string url, object body)
        {
            var response = Send(client, method, url, body);
            var text = response.Content?.ReadAsStringAsync().Result ?? "";
            Assert.True(response.StatusCode == HttpStatusCode.Created, url + ": " + response.StatusCode + " " + text);
            return text.Length == 0 ? null : JObject.Parse(text);
        }

        /// <summary>
        /// A minimal active third party of the given type with a unique name.
        /// </summary>
        private static Tiers NewTiers(TypeTiers type) => new Tiers { Type = type, Nom = "Tiers " + Unique(), Actif = true, InsizeTs = DateTime.Now };

        /// <summary>
        /// The unique Numero matters later: the scan test compares it with the storekeeper reported
        /// for a scan.
        /// </summary>
        private static Agent NewAgent() => new Agent
        {
            Type = TypeTiers.Agent, Nom = "Nom" + Unique(), Prenom = "Prénom", Numero = "M" + Unique(), Actif = true, InsizeTs = DateTime.Now, UpsizeTs = DateTime.Now,
            Qualification = new Qualification { Libelle = "Qualif " + Unique() },
        };

        /// <summary>A stocked supply article of the given nature, to be assigned (fAffecter); its id, number and designation.</summary>
        private static (int id, string numero, string designation) NewArticle(decimal prix, NatureArticle nature = NatureArticle.Consommable)
        {
            // Builds the chain of domain, family, VAT rate, model and article as raw rows, each
            // insert taking the id returned by an earlier one.
            var numero = "A" + Unique();
            var domaine = Insert("domaine", "code_domaine, libelle", "Domaine");
            var famille = Insert("famille", "code_famille, libelle", "Famille");
            var taux = Insert("taux_tva", "code_taux_tva, taux_de_tva", 20m);
            // The model carries the requested nature and faffecter set to true, with the other
            // flags false and zero quantity on order.
            var modele = Insert("article_modele", "code_article_modele, designation, hors_stock, generique, code_type_article, code_nature_article, code_domaine, code_famille, faffecter, divisibilite, archivage, fnepluscommander, gestion_lot, fpret, quantite_en_commande, code_taux_tva",
                "Modèle " + numero, false, false, (short)TypeArticle.Fourniture, (short)nature, domaine, famille, true, false, false, false, false, false, 0m, taux);
            // The price goes on the article, but the returned designation comes from the model;
            // the terminal reports that designation for a found article.
            return (Insert("article", "code_article, numero_article, code_article_modele, prix_de_vente, archivage", numero, modele, prix, false), numero, "Modèle " + numero);
        }

        /// <summary>A supply request with one line, created through the mobile API.</summary>
        private static (int demande, int ligne) PostDemandeFourniture(HttpClient client, int? articleId, decimal quantite)
        {
            // Every state of the request is set to NonDefini, and only its returned Id is used
            // afterwards.
            var demande = SendCreated(client, HttpMethod.Post, "api/DemandeFournitureMobile",
                new { DateDemande = DateTime.Now, Objet = "Demande " + Unique(), EtatDemande = EtatDemande.NonDefini, EtatTravaux = EtatTravaux.NonDefini, TypeVentil = TypeVentil.NonDefini });
            // The line points at the request through the id from the first call. ArticleId may be
            // null or an id that does not exist, and the accepted quantity always equals the
            // requested one.
            var ligne = SendCreated(client, HttpMethod.Post, "api/DemandeFournitureLigneMobile",
                new { DemandeFournitureId = (int)demande["Id"], ArticleId = articleId, Designation = "Ligne", QteDemandee = quantite, QteAccepte = quantite });
            return ((int)demande["Id"], (int)ligne["Id"]);
        }

        [Fact]
        public void PeopleListsGiveTheExecutingAgentsAndTheStorekeepersWithTheirLogin()
        {
            // Roles and the assignment start yesterday, so they are already in effect when the
            // lists are queried.
            var hier = DateTime.Now.AddDays(-1);
            var agent = NewAgent();
            agent.TiersRoles = new List<TiersRole>
            {
                new TiersRole { RoleId = RoleId.AgentExecutant, DateDeDebut = hier },
                new TiersRole { RoleId = RoleId.Magasinier, DateDeDebut = hier },
            };
            agent.Affectations = new List<TiersAffectation> { new TiersAffectation { Tiers = agent, DateDeDebut = hier, CodeComplet = "A", Niveau = 1 } };
            Save(agent);
            var login = "mag" + Unique();
            // tiersId ties the login to the agent, and that link is what gives the storekeeper
            // entry its Login field.
            Host.CreateUser(login, "secret", tiersId: agent.Id);

            // The same login is used twice: as a mobile client to list executing agents, and as a
            // terminal to list storekeepers.
            var agents = Get(Host.Client(login, "secret", Mobile), "api/AgentsExecutants/UpsizeTs");
            var magasiniers = Get(CBClient(login), "api/Tiers/Magasiniers");

            Assert.Contains(agents, a => (int)a["Id"] == agent.Id);
            // With an empty upsizeTs the count comes back as a bare number. It is only checked to
            // be at least one, since other tests add agents to the same database.
            Assert.True((int)Get(Host.Client(login, "secret", Mobile), "api/AgentsExecutants/Count?upsizeTs=") >= 1);
            var magasinier = magasiniers.Single(m => (int)m["Id"] == agent.Id);
            Assert.Equal(login, (string)magasinier["Login"]);
            // The display name is the first name, a space, then the last name.
            Assert.Equal("Prénom " + agent.Nom, (string)magasinier["Name"]);
        }

        [Fact]
        public void VehicleArchivedFromTheMobileLeavesTheListAndOpenRepairOrdersAreListed()
        {
            // The vehicle has one affectation of quantity one starting a year ago. Its id is known
            // only after Save, and the repair order below uses it.
            var vehicule = Save(new Vehicule
            {
                Libelle = "Véhicule", LibelleComplet = "Véhicule", NumeroPatrimoine2 = "V" + Unique(), DateEntree = DateTime.Now.AddYears(-1),
                Affectations = new List<PatrimoineAffectation> { new PatrimoineAffectation { DateDebut = DateTime.Now.AddYears(-1), Quantite = 1 } },
            });
            // The order is granted and still in progress, and it appears in the mobile list of
            // repair orders.
            var ordre = Save(new OrdreDeReparation
            {
                Objet = "Freins", EtatDemande = EtatDemande.Accorde, EtatTravaux = EtatTravaux.EnCours, DateOR = DateTime.Now,
                ServiceExecutantId = Save(NewTiers(TypeTiers.Service)).Id, VehiculeId = vehicule.Id, PatrimoineAffectationId = vehicule.Affectations.Single().Id,
            });
            var client = MobileClient();
            Assert.Contains(vehicule.Id, Get(client, "api/VehiculesMobile/VehiculesIds").Values<int>());
            Assert.Contains(Get(client, "api/OrdresDeReparationMobile"), o => (int)o["Id"] == ordre.Id);

            // Archiving is a PUT carrying only Id and ArchiveMobile, and it answers 201 with the
            // vehicle.
            var archive = SendCreated(client, HttpMethod.Put, "api/VehiculesMobile", new { Id = vehicule.Id, ArchiveMobile = true });

            Assert.Equal(vehicule.Id, (int)archive["Id"]);
            Assert.DoesNotContain(vehicule.Id, Get(client, "api/VehiculesMobile/VehiculesIds").Values<int>());
            var stored = Read(db => db.Set<Vehicule>().AsNoTracking().Single(v => v.Id == vehicule.Id));
            Assert.True(stored.Archivage);
            // Archiving sets both the Archivage flag and a leaving date of today.
            Assert.Equal(DateTime.Today, stored.DateSortie);
        }

        [Fact]
        public void FluidReadingIsPostedNumberedAndUpdated()
        {
            var site = Save(new Site { Libelle = "Compteur", LibelleComplet = "Compteur", DateEntree = DateTime.Now });
            var client = MobileClient();

            // The server fills in a non-empty Numero when the reading is created.
            var releve = SendCreated(client, HttpMethod.Post, "api/FFReleveMobile", new { PDCPatrimoineId = site.Id, DateReleve = DateTime.Today, Contact = "Relevé" });
            var id = (int)releve["Id"];
            Assert.False(string.IsNullOrEmpty((string)releve["Numero"]));
            // The returned object is edited in place and sent back whole, so every field the
            // server set is returned along with the one change.
            releve["Contact"] = "Corrigé";
            var update = Send(client, HttpMethod.Put, "api/FFReleveMobile", releve);

            Assert.Equal(HttpStatusCode.OK, update.StatusCode);
            // The change is checked through the mobile list, not through the database.
            Assert.Equal("Corrigé", (string)Get(client, "api/FFReleveMobile").Single(r => (int)r["Id"] == id)["Contact"]);
        }

        [Fact]
        public void SupplyRequestWithTwoLinesTakesTheArticlePriceAndABillingRow()
        {
            var article = NewArticle(12.5m);
            var client = MobileClient();

            // The first line references the article with quantity 2. The second line, posted
            // below, has no article at all.
            var (demande, premiere) = PostDemandeFourniture(client, article.id, 2);
            var seconde = SendCreated(client, HttpMethod.Post, "api/DemandeFournitureLigneMobile",
                new { DemandeFournitureId = demande, Designation = "Sans article", QteDemandee = 1, QteAccepte = 1 });

            var lignes = Read(db => db.Set<DemandeFournitureLigne>().AsNoTracking().Where(l => l.DemandeFournitureId == demande).OrderBy(l => l.Id).ToList());
            Assert.Equal(new[] { premiere, (int)seconde["Id"] }, lignes.Select(l => l.Id));
            // The first line takes the article's price of 12.5 as its unit price, and the line
            // without an article gets 0.
            Assert.Equal(new[] { 12.5m, 0m }, lignes.Select(l => l.PrixDeVenteUnitaireHT));
            var stored = Read(db => db.Set<DemandeFourniture>().AsNoTracking().Single(d => d.Id == demande));
            // The Complete delivery state and the billing row follow from posting the lines alone;
            // no separate call is made.
            Assert.Equal(EtatLivraison.Complete, stored.EtatLivraison);
            Assert.True(Read(db => db.Set<BonsFacturation>().Any(b => b.DemandeFournitureId == demande)));
            Assert.Contains(Get(client, "api/DemandeFournitureMobile"), d => (int)d["Id"] == demande);
        }

        [Fact]
        public void AttachmentIsUploadedLinkedToItsAssetDownloadedAndItsSizeGivenByHead()
        {
            string repertoire;
            using (var scope = Host.Scope())
            {
                // The attachment folder is an application parameter; set only where no one has set it yet.
                var database = scope.Resolve<IDbContext>().Database;
                // ON CONFLICT DO NOTHING keeps any folder that is already configured, so the
                // actual folder is read back rather than assumed.
                database.ExecuteSqlCommand("INSERT INTO application_configuration (code_parametre, valeur_text, upsize_ts) VALUES (@p0, @p1, LOCALTIMESTAMP) ON CONFLICT (code_parametre) DO NOTHING",
                    (int)ParametreConfigApplication.RepertoirePiecesJointes, Path.Combine(Path.GetTempPath(), "DalrozoPiecesJointes"));
                repertoire = database.SqlQuery<string>("SELECT valeur_text FROM application_configuration WHERE code_parametre = @p0", (int)ParametreConfigApplication.RepertoirePiecesJointes).Single();
                // Makes sure the folder exists; uploaded files are looked for inside it further
                // down.
                Directory.CreateDirectory(repertoire);
            }
            var site = Save(new Site { Libelle = "Site", LibelleComplet = "Site", DateEntree = DateTime.Now });
            var client = MobileClient();
            var contenu = Encoding.UTF8.GetBytes("photo " + Unique());
            // ObjectId links the upload to the site, while the file part carries both the bytes
            // and the file name.
            var form = new MultipartFormDataContent
            {
                { new StringContent(site.Id.ToString()), "ObjectId" },
                { new StringContent("Façade"), "Libelle" },
                { new StringContent("image/jpeg"), "MimeType" },
                { new ByteArrayContent(contenu), "file", "facade.jpg" },
            };

            var upload = client.PostAsync("api/PatrimoinePiecesJointes", form).Result;
            Assert.True(upload.StatusCode == HttpStatusCode.Created, upload.Content.ReadAsStringAsync().Result);
            // The new attachment's id is taken from the 201 body.
            var id = (int)JObject.Parse(upload.Content.ReadAsStringAsync().Result)["Id"];

            Assert.Equal(contenu, client.GetAsync("api/PatrimoinePiecesJointes/Download/" + id).Result.Content.ReadAsByteArrayAsync().Result);
            // Two uploads under one file name each get a file of their own.
            var nom = "plan" + Unique() + ".pdf";
            // Uploads bytes under the shared name nom, also sent as NomDuFichier, and returns the
            // new id as text. The status is not checked here, so a failed upload shows up as an
            // exception on a missing Id.
            Func<byte[], string> envoie = octets => JObject.Parse(client.PostAsync("api/PatrimoinePiecesJointes", new MultipartFormDataContent { { new StringContent(site.Id.ToString()), "ObjectId" }, { new StringContent(nom), "NomDuFichier" }, { new StringContent("application/pdf"), "MimeType" }, { new ByteArrayContent(octets), "file", nom } }).Result.Content.ReadAsStringAsync().Result)["Id"].ToString();
            byte[] un = Encoding.UTF8.GetBytes("un " + Unique()), deux = Encoding.UTF8.GetBytes("deux " + Unique());
            string premier = envoie(un), second = envoie(deux);
            // Each id downloads its own bytes, which shows the second upload did not overwrite the
            // first even though both used the same name.
            Assert.Equal(un, client.GetAsync("api/PatrimoinePiecesJointes/Download/" + premier).Result.Content.ReadAsByteArrayAsync().Result);
            Assert.Equal(deux, client.GetAsync("api/PatrimoinePiecesJointes/Download/" + second).Result.Content.ReadAsByteArrayAsync().Result);
            var head = client.SendAsync(new HttpRequestMessage(HttpMethod.Head, "api/PatrimoinePiecesJointes/Download/" + id)).Result;
            Assert.Equal(HttpStatusCode.OK, head.StatusCode);
            // HEAD gives a Content-Length equal to the byte count of the first upload, without
            // sending the body.
            Assert.Equal(contenu.Length, head.Content.Headers.ContentLength);
            Assert.True(Read(db => db.Set<Site>().Where(s => s.Id == site.Id).SelectMany(s => s.PiecesJointes).Any(pj => pj.Id == id)));
            // The stored file name is read from the row and joined with the folder, because it
            // need not match the uploaded name.
            Assert.True(File.Exists(Path.Combine(repertoire, Read(db => db.Set<PieceJointe>().Single(pj => pj.Id == id).NomDuFichier))));
            // An id that exists nowhere answers 404.
            Assert.Equal(HttpStatusCode.NotFound, client.GetAsync("api/PatrimoinePiecesJointes/Download/" + int.MaxValue).Result.StatusCode);
        }

        [Fact]
        public void ScannedOperationsAreQueuedForTheUserAndAnUnknownStorekeeperRefusedOnRoot()
        {
            var magasinier = Save(NewAgent());
            var article = NewArticle(3);
            var login = "cb" + Unique();
            // The password given here is never used, because the terminal client always sends the
            // shared one. The user id is kept to find the queued scans.
            var userId = Host.CreateUser(login, "ignored");
            var client = CBClient(login);
            // Two scans, both with TypeOperation 3 and MagasinId 0: a known article number with a
            // known storekeeper, and an unknown article with storekeeper -1.
            var operations = new[]
            {
                new { Id = 1, Art = article.numero, MagasinId = 0, MagasinierId = magasinier.Id, TypeOperation = 3, Qte = 2m },
                new { Id = 2, Art = "INCONNU" + Unique(), MagasinId = 0, MagasinierId = -1, TypeOperation = 3, Qte = 1m },
            };

            // Both scans are accepted together with 201, the unknown one included.
            SendCreated(client, HttpMethod.Post, "api/CodeBarre", operations);

            // The scans are kept as a per-user parameter of type CodesBarresPrises, deserialized
            // here into a list that follows the posting order.
            var scans = Read(db => db.Set<ParametresUtilisateur>().Single(p => p.CodeUser == userId && p.TypeParameter == TypeParametreUtilisateur.CodesBarresPrises)).GetValues<List<CodeBarreEntity>>();
            // A found article is reported with its model designation; an unknown one is reported
            // with the not-found text instead.
            Assert.Equal(new[] { article.designation, Strings.ReferenceArticleNonTrouvee }, scans.Select(s => s.designation_complet));
            Assert.Equal(magasinier.Numero, scans[0].magasinier);
            // The first scan's operation type is rendered as SOR.
            Assert.Equal("SOR", scans[0].type_imp);
            // Root refuses the second operation alone, the one with storekeeper -1, with 500 and
            // the unknown-storekeeper message.
            var refus = Send(client, HttpMethod.Post, "api/CodeBarre/Root", new { Operations = operations.Skip(1) });
            Assert.Equal(HttpStatusCode.InternalServerError, refus.StatusCode);
            Assert.Contains(Strings.MagasinierInconnu, refus.Content.ReadAsStringAsync().Result);
            // An empty operation list on Root answers 204.
            Assert.Equal(HttpStatusCode.NoContent, Send(client, HttpMethod.Post, "api/CodeBarre/Root", new { Operations = new object[0] }).StatusCode);
        }

        [Fact]
        public void DeliverySlipEndsWhenItsLinesAreDeliveredAndItsReturnsReturned()
        {
            var article = NewArticle(1);
            var (_, ligneDemande) = PostDemandeFourniture(MobileClient(), article.id, 2);
            // The slip starts in progress. One transfer line of 5 units has 0 delivered, and one
            // return line tied to the request line has 0 returned.
            var bordereau = Insert("bordereaulivraison", "code_bl, code_etat_travaux", (short)EtatTravaux.EnCours);
            var transfert = Insert("bon_de_transfert_article", "code_bta, code_bon_de_transfert, quantite_transferee, code_article", Insert("bon_de_transfert", "code_bon_de_transfert"), 5m, article.id);
            var ligne = Insert("bordereaulivlignetransfert", "code_blt, code_bta, code_bl, qte_livree", transfert, bordereau, 0m);
            var retour = Insert("bordereaulivligneretour", "code_blr, code_bl, qte_retournee, code_dfo_ligne", bordereau, 0m, ligneDemande);
            var login = "liv" + Unique();
            Host.CreateUser(login, "ignored");
            var client = CBClient(login);
            // Reads the state in a fresh scope on each call, so it always sees the latest
            // committed value.
            Func<EtatLivraison?> etat = () => Read(db => db.Set<BordereauLivraison>().AsNoTracking().Single(b => b.Id == bordereau).EtatLivraison);
            Assert.Contains(Get(client, "api/BordereauLivraisonCB/BordereauxNonTermines"), b => (int)b["Id"] == bordereau);

            // Delivers all 5 transferred units; with the return still at 0, the slip only becomes
            // Partielle.
            SendCreated(client, HttpMethod.Post, "api/BordereauLivraisonCB/UpdateLignes",
                new[] { new { Id = ligne, TypeLigneBordereau = TypeLigneBordereau.Transfert, BordereauLivraisonId = bordereau, QuantiteLivree = 5m } });
            Assert.Equal(EtatLivraison.Partielle, etat());
            // Returning 2, the quantity of the request line, moves the slip to Termine.
            SendCreated(client, HttpMethod.Post, "api/BordereauLivraisonCB/UpdateRetours",
                new[] { new { Id = retour, BordereauLivraisonId = bordereau, QuantiteRetournee = 2m } });

            Assert.Equal(EtatLivraison.Termine, etat());
            // Both quantities are stored exactly as they were sent.
            Assert.Equal(5m, Read(db => db.Set<BordereauLivLigneTransfert>().AsNoTracking().Single(l => l.Id == ligne).QuantiteLivree));
            Assert.Equal(2m, Read(db => db.Set<BordereauLivLigneRetour>().AsNoTracking().Single(l => l.Id == retour).QuantiteRetournee));
        }

        [Fact]
        public void FurnitureInventoryListsTheLinesOfOpenSheetsAndTheirAssetsByType()
        {
            var article = NewArticle(0, ENatureArticle.MOBILIER_ADMINISTRATIF);
            var materiel = Save(new Materiel { Libelle = "Bureau", LibelleComplet = "Bureau", DateEntree = DateTime.Now, ArticleId = article.id, NumeroPatrimoine1 = "INV" + Unique() });
            // The inventory sheet is open, and its line refers to the article and to the furniture
            // item as the origin asset, with quantity 1.
            var ligne = Insert("mc13_boninventaireligne", "code_bil, code_bin, code_article, code_pa_orig, quantite",
                Insert("mc13_boninventaire", "code_bin, code_etat_inventaire", (short)EtatInventaire.Ouvert), article.id, materiel.Id, 1m);
            var login = "inv" + Unique();
            Host.CreateUser(login, "ignored");
            var client = CBClient(login);

            Assert.Contains(Get(client, "api/InventaireMobilier/Lignes?typePatrimoine=Materiel"), l => (int)l["Id"] == ligne);
            Assert.Contains(Get(client, "api/InventaireMobilier/Patrimoine?typePatrimoine=Materiel"), p => (int)p["Id"] == materiel.Id);
            // The typePatrimoine filter keeps the line out of the Vehicule list.
            Assert.DoesNotContain(Get(client, "api/InventaireMobilier/Lignes?typePatrimoine=Vehicule"), l => (int)l["Id"] == ligne);
        }

        [Fact]
        public void ArticleTrackedAssetInAStoreIsListedForTheTerminalWithItsPlace()
        {
            var libelle = "Magasin " + Unique();
            // The number is MG plus the first six characters of a suffix, eight characters in all.
            var magasin = Insert("magasin", "code_magasin, libelle, numero, code_tiers_collectivite", libelle, "MG" + Unique().Substring(0, 6), Save(NewTiers(TypeTiers.Collectivité)).Id);
            var article = NewArticle(0, ENatureArticle.MOBILIER_ADMINISTRATIF);
            // Stock row for the article in that store: 1 in stock, zero thresholds, and flagged as
            // the default location.
            var stock = Insert("article_magasin", "code_am, code_magasin, code_article, quantite_en_stock, stock_mini, stock_maxi, capacite_de_stockage, quantite_mini_de_reappro, quantite_non_utilisable, quantite_reservee, qte_stock_dernier_inventaire, pmp_au_dernier_inventaire, seuil_alerte, localisation_par_defaut",
                magasin, article.id, 1m, 0, 0, 0, 0m, 0m, 0m, 0m, 0m, 0, true);
            // The item is inventoried and points at that stock row, so its current place is the
            // store.
            var materiel = Save(new Materiel { Libelle = "Extincteur", LibelleComplet = "Extincteur", DateEntree = DateTime.Now, ArticleId = article.id, ArticleMagasinId = stock, Inventorie = true, NumeroPatrimoine1 = "HOM" + Unique() });
            var login = "hom" + Unique();
            Host.CreateUser(login, "ignored");
            var client = CBClient(login);

            // The CB lookup by Id returns a list holding just this item.
            var cb = Get(client, "api/PatrimoineArticles/CB?Id=" + materiel.Id).Single();

            Assert.Equal(materiel.Id, (int)cb["Id"]);
            // The current assignment reads as Magasin: followed by the store's label.
            Assert.Equal("Magasin: " + libelle, (string)cb["LibelleAffectationCourante"]);
            Assert.Contains(materiel.Id, Get(client, "api/PatrimoineArticles/CBAllIds").Values<int>());
            Assert.Equal("Magasin: " + libelle, (string)Get(client, "api/PatrimoineArticles/GetAffectationCourante?patrimoineId=" + materiel.Id));
            // For an unknown asset the answer is still 200, with a JSON null body.
            Assert.Equal(JTokenType.Null, Get(client, "api/PatrimoineArticles/GetAffectationCourante?patrimoineId=" + int.MaxValue).Type);
        }
    

        [Fact]
        public void MobileAndBarcodeHeadersPassTheLicenceCheckWhichRefusesOtherClients()
        {
            var login = "lic" + Unique();
            Host.CreateUser(login, "secret");

            // With no product value the licence check rejects the request with 500, not 401.
            var refus = Host.Client(login, "secret").GetAsync("api/Magasins").Result;

            Assert.Equal(HttpStatusCode.InternalServerError, refus.StatusCode);
            // The same user passes with either the mobile product value or the terminal headers.
            Assert.Equal(HttpStatusCode.OK, Host.Client(login, "secret", Mobile).GetAsync("api/Magasins").Result.StatusCode);
            Assert.Equal(HttpStatusCode.OK, CBClient(login).GetAsync("api/Magasins").Result.StatusCode);
        }

        [Fact]
        public void BarcodeTerminalLogsInWithItsSharedPasswordAndAnExistingLoginOnly()
        {
            var login = "term" + Unique();
            Host.CreateUser(login, "secret");
            // The user's own password, sent with the full terminal headers.
            var ownPassword = Host.Client(login, "secret", "DalrozoCB");
            ownPassword.DefaultRequestHeaders.UserAgent.ParseAdd("DalrozoCB/1.0");

            // Refused: with the terminal headers only the shared password is accepted.
            Assert.Equal(HttpStatusCode.Unauthorized, ownPassword.GetAsync("api/CausesRebut/CB").Result.StatusCode);
            // A login that does not exist is refused, even with the shared password.
            Assert.Equal(HttpStatusCode.Unauthorized, CBClient("inconnu" + Unique()).GetAsync("api/CausesRebut/CB").Result.StatusCode);
            // The login sent in upper case is still accepted, so login matching ignores case.
            Assert.Equal(HttpStatusCode.OK, CBClient(login.ToUpperInvariant()).GetAsync("api/CausesRebut/CB").Result.StatusCode);
            // Without the terminal's User-Agent the shared password is no password: Connect checks the user's own.
            Assert.Equal(HttpStatusCode.Unauthorized, Host.Client(login, CBPassword, "DalrozoCB").GetAsync("api/CausesRebut/CB").Result.StatusCode);
            // A fixed name and password in the code are no account, with or without the terminal's User-Agent.
            var admin = Host.Client("DalrozoAdmin", "<ADMIN_PASSWORD>", "DalrozoCB");
            // Refused without the terminal User-Agent, and again with it below.
            Assert.Equal(HttpStatusCode.Unauthorized, admin.GetAsync("api/CausesRebut/CB").Result.StatusCode);
            admin.DefaultRequestHeaders.UserAgent.ParseAdd("DalrozoCB/1.0");
            Assert.Equal(HttpStatusCode.Unauthorized, admin.GetAsync("api/CausesRebut/CB").Result.StatusCode);
        }

        [Fact]
        public void MobileCannotCreateAVehicleNorArchiveAnUnknownOne()
        {
            var client = MobileClient();

            // Creating a vehicle from the mobile answers 500.
            var creation = Send(client, HttpMethod.Post, "api/VehiculesMobile", new { Libelle = "Nouveau" });
            var archive = Send(client, HttpMethod.Put, "api/VehiculesMobile", new { Id = int.MaxValue, ArchiveMobile = true });

            Assert.Equal(HttpStatusCode.InternalServerError, creation.StatusCode);
            Assert.Equal(HttpStatusCode.InternalServerError, archive.StatusCode);
            // Archiving an unknown vehicle id also fails, and the body names the missing asset.
            Assert.Contains(Strings.AucunPatrimoineNeCorrespondACetIdentifiant, archive.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void SupplyRequestLineIsDeletedAnUnknownOneIgnoredAndAnUnknownArticleDropped()
        {
            var client = MobileClient();
            // int.MaxValue stands for an article id that does not exist.
            var (demande, ligne) = PostDemandeFourniture(client, int.MaxValue, 1);

            // The unknown article is dropped and stored as null; the line itself is still created.
            Assert.Null(Read(db => db.Set<DemandeFournitureLigne>().AsNoTracking().Single(l => l.Id == ligne).ArticleId));
            Assert.True(client.DeleteAsync("api/DemandeFournitureLigneMobile/Default/" + ligne).Result.IsSuccessStatusCode);
            // Deleting the same line a second time still succeeds.
            Assert.True(client.DeleteAsync("api/DemandeFournitureLigneMobile/Default/" + ligne).Result.IsSuccessStatusCode);
            // The request has no lines left after the deletion.
            Assert.False(Read(db => db.Set<DemandeFournitureLigne>().Any(l => l.DemandeFournitureId == demande)));
            // Deleting the request itself answers 500, even though it no longer has any lines.
            Assert.Equal(HttpStatusCode.InternalServerError, client.DeleteAsync("api/DemandeFournitureMobile/Default/" + demande).Result.StatusCode);
        }

        [Fact]
        public void AttachmentUploadOtherThanMultipartIsRefused()
        {
            // A JSON body in place of multipart form data is rejected with 415.
            var response = MobileClient().PostAsync("api/PatrimoinePiecesJointes", new StringContent("{}", Encoding.UTF8, "application/json")).Result;

            Assert.Equal(HttpStatusCode.UnsupportedMediaType, response.StatusCode);
        }
}
}
