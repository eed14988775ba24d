/*
 * Exercises the mobile application's HTTP calls end to end. Each test creates its own user with
 * Host.CreateUser and seeds rows in a scope opened for that login through Behind and
 * InterventionsData. It then calls the in-memory host with Basic credentials and the
 * "DalrozoMobile" product header. Responses are checked through Read, which asserts the status and
 * parses the JSON. Stored rows are checked through Db, which reads in a new child container, so
 * results come from the database and not from the seeding context.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Text;
using Dalrozo.Data;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.Patrimoine;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Unity;
using Xunit;

namespace Dalrozo.Tests
{
    /// <summary>
    /// The calls of the mobile application (DalrozoMobile), through the host's HTTP pipeline
    /// with its product header and Basic authentication.
    /// </summary>
    public class MobileTests
    {
        /// <summary>
        /// The one password given to every user created here; Client sends it with each login.
        /// </summary>
        private const string Password = "secret";

        private static string NewLogin() => "mob" + Behind.Suffix();

        /// <summary>
        /// Host.Client turns the login and password into a Basic Authorization header and the
        /// product into an X-Product header.
        /// </summary>
        private static HttpClient Client(string login) => Host.Client(login, Password, "DalrozoMobile");

        /// <summary>
        /// The call blocks on .Result. A null body sends no content, as the DELETE calls need. Any
        /// other body is serialized with Json.NET, so a JToken read from an earlier response can be
        /// changed and sent back as it is.
        /// </summary>
        private static HttpResponseMessage Send(HttpClient client, HttpMethod method, string url, object body = null)
            => client.SendAsync(new HttpRequestMessage(method, url) { Content = body == null ? null : new StringContent(JsonConvert.SerializeObject(body), Encoding.UTF8, "application/json") }).Result;

        /// <summary>
        /// The assertion message carries the URI, the numeric status and at most 2000 characters of
        /// the body. An empty body, such as a 204 from DELETE, gives null; otherwise the parsed
        /// JSON is returned, so a body of "null" gives a JValue of type Null.
        /// </summary>
        private static JToken Read(HttpResponseMessage response, HttpStatusCode expected = HttpStatusCode.OK)
        {
            // A response with no content is read as an empty string.
            var body = response.Content?.ReadAsStringAsync().Result ?? "";
            Assert.True(expected == response.StatusCode, response.RequestMessage.RequestUri + ": " + (int)response.StatusCode + " " + (body.Length > 2000 ? body.Substring(0, 2000) : body));
            return body.Length == 0 ? null : JToken.Parse(body);
        }

        /// <summary>
        /// A GET that must answer 200.
        /// </summary>
        private static JToken Get(HttpClient client, string url) => Read(client.GetAsync(url).Result);

        /// <summary>
        /// Each call opens and disposes a new child container. The delegate must therefore
        /// materialize its result (Single, Any, Count, ToList) before the using block ends, which
        /// every caller does.
        /// </summary>
        private static T Db<T>(Func<IDbContext, T> read)
        {
            using (var scope = Host.Scope())
                return read(scope.Resolve<IDbContext>());
        }

        [Fact]
        public void OpenInterventionsOfTheUsersManagingServiceArePulledAndANewOneIsPushedWithAWorkOrder()
        {
            var login = NewLogin();
            var userId = Host.CreateUser(login, Password);
            int mienne, demandeur, gestionnaire;
            // Two interventions are seeded: one under the service the user is assigned to manage,
            // and one under an unrelated service. Only the first may be pulled.
            using (var scope = Behind.Scope(login))
            {
                gestionnaire = InterventionsData.Service(scope, "Gestion " + login).Id;
                demandeur = InterventionsData.Tiers(scope, "Demandeur " + login).Id;
                mienne = InterventionsData.Intervention(scope, "Mienne " + login, demandeur, gestionnaire).Id;
                InterventionsData.Intervention(scope, "Autre " + login, demandeur, InterventionsData.Service(scope, "Autre " + login).Id);
                // This assignment row, of type ServicesGestionnaires, is what ties the user to the
                // managing service.
                scope.Resolve<IDbContext>().Database.ExecuteSqlCommand("INSERT INTO utilisateur_affectation (code_user, code_type_affectation, code_entite, upsize_ts) VALUES (@p0, @p1, @p2, LOCALTIMESTAMP)",
                    userId, (short)AffectationType.ServicesGestionnaires, gestionnaire);
            }
            var client = Client(login);

            // The pull and the count must both see exactly the user's intervention, not the one of
            // the other service.
            Assert.Equal(new[] { mienne }, Get(client, "api/InterventionsMobile").Select(i => (int)i["Id"]));
            Assert.Equal(1, (int)Get(client, "api/InterventionsMobile/Count"));

            // A new intervention pushed by POST answers 201 and carries a number made only of
            // digits.
            var nouvelle = Read(Send(client, HttpMethod.Post, "api/InterventionsMobile", new { Objet = "Nouvelle " + login, DateDeLaDemande = DateTime.Now, TiersDemandeurId = demandeur, TiersGestionnaireId = gestionnaire }), HttpStatusCode.Created);
            Assert.Matches(@"^\d+$", (string)nouvelle["Numero"]);
            // A PUT with Id 0 creates the work order and answers 201.
            var bon = Read(Send(client, HttpMethod.Put, "api/BonsDeTravauxMobile", new { Id = 0, InterventionId = (int)nouvelle["Id"], ServiceExecutantId = gestionnaire, DescriptionDesTravaux = "Bon " + login }), HttpStatusCode.Created);
            // A work order for an intervention that does not exist (int.MaxValue) still answers
            // 200, with Id 0 in the body and nothing stored.
            var inconnu = Read(Send(client, HttpMethod.Put, "api/BonsDeTravauxMobile", new { Id = 0, InterventionId = int.MaxValue, ServiceExecutantId = gestionnaire }));

            int interventionId = (int)nouvelle["Id"], bonId = (int)bon["Id"];
            // The work order is stored against the new intervention, and a billing row
            // (BonsFacturation) exists for that intervention.
            Assert.Equal(interventionId, Db(db => db.Set<BonDeTravaux>().Single(b => b.Id == bonId).InterventionId));
            Assert.True(Db(db => db.Set<BonsFacturation>().Any(b => b.InterventionId == interventionId)));
            Assert.Equal(0, (int)inconnu["Id"]);
        }

        /// <summary>An intervention of the user's managing service, with a vehicle as its asset.</summary>
        private static (int intervention, int lien) InterventionAvecEquipement(string login, int userId)
        {
            using (var scope = Behind.Scope(login))
            {
                var gestionnaire = InterventionsData.Service(scope, "Gestion " + login).Id;
                var intervention = InterventionsData.Intervention(scope, "Mienne " + login, InterventionsData.Tiers(scope, "Demandeur " + login).Id, gestionnaire).Id;
                scope.Resolve<IDbContext>().Database.ExecuteSqlCommand("INSERT INTO utilisateur_affectation (code_user, code_type_affectation, code_entite, upsize_ts) VALUES (@p0, @p1, @p2, LOCALTIMESTAMP)",
                    userId, (short)AffectationType.ServicesGestionnaires, gestionnaire);
                var lien = Behind.Add(scope, new InterventionPatrimoine { InterventionId = intervention, PatrimoineId = InterventionsData.Vehicule(scope, "Benne " + login).Id, Repartition = 1 }).Id;
                return (intervention, lien);
            }
        }

        /// <summary>
        /// Each identifiers endpoint answers a list of Key/Value groups: an entity name and the ids
        /// of its rows.
        /// </summary>
        [Fact]
        public void IdentifiersGroupTheIdsOfTheRowsAndOfTheEntitiesTheyReach()
        {
            var login = NewLogin();
            var (intervention, lien) = InterventionAvecEquipement(login, Host.CreateUser(login, Password));
            int batiment;
            using (var scope = Behind.Scope(login))
                batiment = Batiment(scope, "I" + Behind.Suffix()).Id;
            var client = Client(login);

            var interventions = Get(client, "api/InterventionsMobile/Identifiers");
            // The Intervention group must be exactly the user's one intervention. The link and the
            // building only need to appear in theirs, since other rows may be listed too.
            Assert.Equal(new[] { intervention }, interventions.Single(g => (string)g["Key"] == "Intervention")["Value"].Values<int>());
            Assert.Contains(lien, interventions.Single(g => (string)g["Key"] == "InterventionPatrimoine")["Value"].Values<int>());
            Assert.Contains(batiment, Get(client, "api/PatrimoineMobile/Identifiers").Single(g => (string)g["Key"] == "Batiment")["Value"].Values<int>());
        }

        /// <summary>
        /// An intervention is pulled, has only its Objet changed, and is PUT back with everything
        /// else it was served with.
        /// </summary>
        [Fact]
        public void InterventionPutBackAsServedWritesNoRelatedRows()
        {
            var login = NewLogin();
            var (intervention, lien) = InterventionAvecEquipement(login, Host.CreateUser(login, Password));
            var client = Client(login);

            var servie = Get(client, "api/InterventionsMobile").Single();
            servie["Objet"] = "Modifiée " + login;
            Read(Send(client, HttpMethod.Put, "api/InterventionsMobile", servie));

            // After the PUT, the user still pulls that single intervention, and the new Objet is
            // stored.
            Assert.Equal(new[] { intervention }, Get(client, "api/InterventionsMobile").Select(i => (int)i["Id"]));
            Assert.Equal("Modifiée " + login, Db(db => db.Set<Intervention>().AsNoTracking().Single(i => i.Id == intervention).Objet));
            // The nested data in the sent JSON is not written again: the requesting Tiers is not
            // duplicated, and the only link row is still the original one.
            Assert.Equal(1, Db(db => db.Set<Tiers>().Count(t => t.Nom == "Demandeur " + login)));
            Assert.Equal(new[] { lien }, Db(db => db.Set<InterventionPatrimoine>().Where(l => l.InterventionId == intervention).Select(l => l.Id).ToList()));
        }

        [Fact]
        public void WorkOrderCreatedFromTheMobileIsValidatedDatedTodayAndLogged()
        {
            var login = NewLogin();
            var userId = Host.CreateUser(login, Password);
            var (intervention, _) = InterventionAvecEquipement(login, userId);
            // The intervention's managing service is used as the executing service of the work
            // order.
            var atelier = Db(db => db.Set<Intervention>().Single(i => i.Id == intervention).TiersGestionnaireId);
            var client = Device(login);

            var bon = Read(Send(client, HttpMethod.Put, "api/BonsDeTravauxMobile", new { Id = 0, InterventionId = intervention, ServiceExecutantId = atelier, DescriptionDesTravaux = "Bon " + login }), HttpStatusCode.Created);

            int bonId = (int)bon["Id"];
            // A work order created from the mobile is stored with today's date, and a MobileLog
            // row with status Done is written for it. The log's EntityId is the work order id as a
            // string.
            Assert.Equal(DateTime.Today, Db(db => db.Set<BonDeTravaux>().Single(b => b.Id == bonId).DateDuBon).Date);
            Assert.Contains(Db(db => db.Set<MobileLog>().Where(l => l.UtilisateurId == userId).ToList()), l => l.EntityType == MobileLogEntityType.BonDeTravaux && l.EntityId == bonId.ToString() && l.Statut == MobileLogStatus.Done);
        }

        [Fact]
        public void AgentHoursOnAWorkOrderAddTheirAmountAreLoggedForTheDeviceAndTheirDeletionTakesItBack()
        {
            var login = NewLogin();
            var userId = Host.CreateUser(login, Password);
            // With the hourly rate mode set to Agent, the hours below take their rate from the
            // agent (30).
            InterventionsData.SetParametre(ParametreConfigApplication.ModeGestionTauxHoraire, (int)ModeGestionTauxHoraire.Agent);
            int bon, agent, service;
            using (var scope = Behind.Scope(login))
            {
                service = InterventionsData.Service(scope, "Atelier " + login).Id;
                agent = InterventionsData.Agent(scope, "Agent " + login, 30m).Id;
                bon = InterventionsData.BonDeTravaux(scope, InterventionsData.Intervention(scope, "Heures " + login, service), service).Id;
            }
            var client = Client(login);
            // These two headers are the same ones Device adds. The DeviceId value is expected back
            // in the log.
            client.DefaultRequestHeaders.UserAgent.ParseAdd("DalrozoMobile/2.0");
            client.DefaultRequestHeaders.Add("DeviceId", "device-" + login);

            // 2.5 hours at the agent's rate of 30 must give a TauxHoraire of 30 and raise the work
            // order's labour amount to 2.5 × 30 = 75.
            var heure = Read(Send(client, HttpMethod.Post, "api/HeuresAgentMobile", new { BonDeTravauxId = bon, AgentId = agent, ServiceId = service, NbHeures = 2.5m, DateRealisation = DateTime.Now }), HttpStatusCode.Created);
            // Hours for a work order that does not exist answer 200 with Id 0 and store no row.
            var orpheline = Read(Send(client, HttpMethod.Post, "api/HeuresAgentMobile", new { BonDeTravauxId = int.MaxValue, AgentId = agent, ServiceId = service, NbHeures = 1m, DateRealisation = DateTime.Now }));

            Assert.Equal(30m, (decimal)heure["TauxHoraire"]);
            Assert.Equal(75m, Db(db => db.Set<BonDeTravaux>().AsNoTracking().Single(b => b.Id == bon).MontantMainDOeuvre));
            Assert.False(Db(db => db.Set<HeureAgent>().Any(h => h.BonDeTravauxId == int.MaxValue)));
            Assert.Equal(0, (int)orpheline["Id"]);
            // Only the successful entry is logged for this user, and it records the device, the
            // HeureAgent type, Done and the hour's id. Single fails if the orphan hour also left a
            // log.
            var log = Db(db => db.Set<MobileLog>().AsNoTracking().Single(l => l.UtilisateurId == userId));
            Assert.Equal(("device-" + login, MobileLogEntityType.HeureAgent, MobileLogStatus.Done, (string)heure["Id"]), (log.DeviceId, log.EntityType, log.Statut, log.EntityId));

            // Deleting the hour and deleting an id that does not exist both answer 204. Removing
            // the hour brings the labour amount back from 75 to 0.
            Read(Send(client, HttpMethod.Delete, "api/HeuresAgentMobile/Default/" + (int)heure["Id"]), HttpStatusCode.NoContent);
            Read(Send(client, HttpMethod.Delete, "api/HeuresAgentMobile/Default/" + int.MaxValue), HttpStatusCode.NoContent);
            Assert.Equal(0m, Db(db => db.Set<BonDeTravaux>().AsNoTracking().Single(b => b.Id == bon).MontantMainDOeuvre));
        }

        /// <summary>
        /// A client that identifies as the mobile application through its User-Agent and sends a
        /// DeviceId header, as the logging checks expect.
        /// </summary>
        private static HttpClient Device(string login)
        {
            var client = Client(login);
            client.DefaultRequestHeaders.UserAgent.ParseAdd("DalrozoMobile/2.0");
            client.DefaultRequestHeaders.Add("DeviceId", "device-" + login);
            return client;
        }

        [Fact]
        public void ControlResultIsRecordedOnItsControlUntilTheMaximumNumberOfOccurrencesIsReached()
        {
            var login = NewLogin();
            var userId = Host.CreateUser(login, Password);
            int lien, controle;
            // The control allows at most one occurrence (nboccurencemaxi 1) and starts with none
            // done. Each InterventionsData.Insert call names one more column than it passes
            // values; its returned number is used as the new row's id.
            using (var scope = Behind.Scope(login))
            {
                var vehicule = InterventionsData.Vehicule(scope, "Nacelle " + login);
                var intervention = InterventionsData.Intervention(scope, "Contrôle " + login, InterventionsData.Tiers(scope, "Demandeur " + login).Id);
                lien = Behind.Add(scope, new InterventionPatrimoine { InterventionId = intervention.Id, PatrimoineId = vehicule.Id, Repartition = 1 }).Id;
                var categorie = InterventionsData.Insert("categorieetatcontrole", "code_cec, libelle_categorie, masq_type_patrimoine", "Etats " + login, 0);
                var modele = InterventionsData.Insert("modelecontrole", "code_mco, libelle, code_cec, code_type_controle, masq_type_patrimoine, mask_type_bon, fpersonnalisermail", "Levage " + login, categorie, 0, 0, 0, false);
                controle = InterventionsData.Insert("patrimoinecontrole_affectation", "code_pco, code_pa, code_mco, falertable, date_debut, nbjouranticipationalerte, compteuranticipationalerte, nbcontroleseffectues, nboccurencemaxi",
                    vehicule.Id, modele, false, DateTime.Today.AddYears(-1), 0, 0, 0, 1);
            }
            var client = Device(login);

            // Both POSTs answer 201, but only the first is stored. The second goes beyond the
            // maximum of one occurrence.
            var fait = Read(Send(client, HttpMethod.Post, "api/InterventionControleMobile", new { Date = DateTime.Today, InterventionPatrimoineId = lien, ControleId = controle, Commentaires = "RAS" }), HttpStatusCode.Created);
            Read(Send(client, HttpMethod.Post, "api/InterventionControleMobile", new { Date = DateTime.Today, InterventionPatrimoineId = lien, ControleId = controle, Commentaires = "Encore" }), HttpStatusCode.Created);

            // Only the first result exists for the control.
            Assert.Equal(new[] { (int)fait["Id"] }, Db(db => db.Set<InterventionControle>().Where(c => c.ControleId == controle).Select(c => c.Id).ToList()));
            var lu = Get(client, "api/Controles/Id/" + controle);
            // Read back through the API, the control counts one control done, and its last result
            // is the first POST.
            Assert.Equal((1, (int)fait["Id"]), ((int)lu["NbControlesEffectues"], (int)lu["DernierInterventionControleId"]));
            var logs = Db(db => db.Set<MobileLog>().AsNoTracking().Where(l => l.UtilisateurId == userId).OrderBy(l => l.Id).ToList());
            // The two calls are logged in id order as Success and then Error. The error text
            // starts with "Impossible d'ajouter un contrôle".
            Assert.Equal(new[] { MobileLogStatus.Success, MobileLogStatus.Error }, logs.Select(l => l.Statut).ToArray());
            Assert.StartsWith("Impossible d'ajouter un contrôle", logs[1].Libelle);
        }

        /// <summary>The periodicity text the controls carry to the mobile (ControleMobile.Periodicite1).</summary>
        [Fact]
        public void AnAdvancedAnnualPeriodicityNamesItsOrdinalAndItsMonthApart()
        {
            // An advanced annual periodicity with JourDuMois 1, Valeur 6 and Monday.
            var libelle = new Periodicite { TypePeriodicite = TypePeriodicite.AnnuelleAvancee, JourDuMois = 1, Valeur = 6, Lundi = true, DateDebut = new DateTime(2026, 1, 5) }.ToString();

            // The text must contain the lower-cased Strings.Premier for the ordinal and
            // Strings.DeJuin for the month given by Valeur 6.
            Assert.Contains(Strings.Premier.ToLower(), libelle);
            Assert.Contains(Strings.DeJuin, libelle);
        }

        [Fact]
        public void BuildingTaskIsPushedNumberedUpdatedAndPulledWithTheOpenTasks()
        {
            var login = NewLogin();
            Host.CreateUser(login, Password);
            int atelier;
            using (var scope = Behind.Scope(login))
                atelier = InterventionsData.Service(scope, "Régie " + login).Id;
            var client = Client(login);

            // A building task pushed by POST answers 201 with a numeric Numero. Its returned JSON,
            // with only Objet changed, is PUT back and answers 200 with the new Objet.
            var tache = Read(Send(client, HttpMethod.Post, "api/TachesBatimentMobile", new { Objet = "Serrure " + login, Date = DateTime.Now, ServiceExecutantId = atelier, EtatTravaux = EtatTravaux.PasCommence }), HttpStatusCode.Created);
            tache["Objet"] = "Serrure changée " + login;
            var modifiee = Read(Send(client, HttpMethod.Put, "api/TachesBatimentMobile", tache));

            Assert.Matches(@"^\d+$", (string)tache["Numero"]);
            Assert.Equal("Serrure changée " + login, (string)modifiee["Objet"]);
            // The updated task is listed both by the building tasks endpoint and by the general
            // tasks endpoint.
            Assert.Contains(Get(client, "api/TachesBatimentMobile"), t => (int)t["Id"] == (int)tache["Id"] && (string)t["Objet"] == "Serrure changée " + login);
            Assert.Contains(Get(client, "api/TachesMobile"), t => (int)t["Id"] == (int)tache["Id"]);
        }

        /// <summary>
        /// A building created as the GIS creates one (PatrimoineService.CreateEquipement), with the
        /// characteristics (number, X, Y) the creation refers to, as the desktop application's catalogue holds them.
        /// </summary>
        private static PatrimoineEquipement Batiment(IUnityContainer scope, string prefix, decimal x = 48.5m, decimal y = 2.25m)
        {
            var context = scope.Resolve<IContext>();
            var database = ((IDbContext)context).Database;
            // ON CONFLICT DO NOTHING lets every call insert category 1 and characteristics 107,
            // 182 and 183 without failing when an earlier call already did.
            database.ExecuteSqlCommand("INSERT INTO categoriecaracteristique (code_cat, libelle, masq_type_tiers, masq_type_patrimoine, masq_type_autre, ordre, factif, upsize_ts) VALUES (1, 'Général', 0, 0, 0, 0, true, LOCALTIMESTAMP) ON CONFLICT DO NOTHING");
            foreach (var caracteristique in new[] { (107, TypeValeurCaracteristique.Text), (182, TypeValeurCaracteristique.Decimal), (183, TypeValeurCaracteristique.Decimal) })
                database.ExecuteSqlCommand("INSERT INTO caracteristique (code_ct, libelle, code_cat, code_type_val_caracteristique, ordre, obligatoire, freleve, factif, upsize_ts) VALUES (@p0, @p1, 1, @p2, 0, false, false, true, LOCALTIMESTAMP) ON CONFLICT DO NOTHING",
                    caracteristique.Item1, "Caractéristique " + caracteristique.Item1, (int)caracteristique.Item2);
            var nature = Behind.Add(scope, new NaturePatrimoine { Libelle = "Nature " + prefix, LibelleComplet = "Nature " + prefix, CodeComplet = ".", TypePatrimoine = TypePatrimoine.Batiment });
            // The building is created through the patrimony service itself; its Id is what the
            // callers use.
            return scope.Resolve<IPatrimoineService>().CreateEquipement(1, nature.Id, prefix, x, y);
        }

        [Fact]
        public void BuildingIsListedFoundByNumberWithItsPositionUpdatedAndArchivedFromTheMobile()
        {
            var login = NewLogin();
            Host.CreateUser(login, Password);
            var prefix = "M" + Behind.Suffix();
            int id;
            using (var scope = Behind.Scope(login))
                id = Batiment(scope, prefix, 48.5m, 2.25m).Id;
            var client = Client(login);

            // A new building appears in both asset lists, with and without characteristics.
            Assert.Contains(Get(client, "api/PatrimoineMobile"), p => (int)p["Id"] == id);
            Assert.Contains(Get(client, "api/PatrimoineMobileSansCaracteristique"), p => (int)p["Id"] == id);
            // The building is found by its prefix followed by 00001, the number its creation gave
            // it. Its latitude and longitude are the x and y passed to Batiment.
            var trouve = Get(client, "api/PatrimoineMobile/GetEquipementByNumeroPatrimoine1?numeroPatrimoine1=" + prefix + "00001");
            Assert.Equal((id, 48.5m, 2.25m), ((int)trouve["Id"], (decimal)trouve["Latitude"], (decimal)trouve["Longitude"]));
            // Null fields are left out of the asset, on its own response: the server's shared formatter still writes them.
            Assert.DoesNotContain(((JObject)trouve).Properties(), p => p.Value.Type == JTokenType.Null);
            Assert.Equal(NullValueHandling.Include, Host.Configuration.Formatters.JsonFormatter.SerializerSettings.NullValueHandling);
            // An unknown number still answers 200, with a JSON null body.
            Assert.Equal(JTokenType.Null, Get(client, "api/PatrimoineMobile/GetEquipementByNumeroPatrimoine1?numeroPatrimoine1=" + prefix + "99999").Type);
            // The photo endpoint answers content that is not empty, with the file name "photo_"
            // followed by the id.
            var photo = client.GetAsync("api/PatrimoineMobile/Photo/" + id).Result;
            Assert.Equal(HttpStatusCode.OK, photo.StatusCode);
            Assert.Equal("photo_" + id, photo.Content.Headers.ContentDisposition.FileName);
            Assert.NotEmpty(photo.Content.ReadAsByteArrayAsync().Result);

            // The building is taken from the building list and PUT back with new observations; the
            // answer is 201 and the text is stored.
            var batiment = Get(client, "api/BatimentMobile").Single(b => (int)b["Id"] == id);
            batiment["Observations"] = "Toiture refaite";
            Read(Send(client, HttpMethod.Put, "api/BatimentMobile", batiment), HttpStatusCode.Created);
            Assert.Equal("Toiture refaite", Db(db => db.Set<Batiment>().AsNoTracking().Single(b => b.Id == id).Observations));
            // A PUT carrying only the Id and ArchiveMobile true sets Archivage on the asset and
            // drops it from the asset list.
            Read(Send(client, HttpMethod.Put, "api/BatimentMobile", new { Id = id, ArchiveMobile = true }), HttpStatusCode.Created);
            Assert.True(Db(db => db.Set<Patrimoine>().AsNoTracking().Single(p => p.Id == id).Archivage));
            Assert.DoesNotContain(Get(client, "api/PatrimoineMobile"), p => (int)p["Id"] == id);
        }

        [Fact]
        public void AUserRestrictedToAssetTypesListsOnlyThoseTypesWithoutCharacteristics()
        {
            var prefix = "T" + Behind.Suffix();
            var espacesVerts = NewLogin();
            var batimentsSansCollectivite = NewLogin();
            // One user is granted green spaces and the other buildings. Only the building grant
            // has fsans_collectivite set, because it is true only when the type is Batiment.
            var affectations = new[] { (Host.CreateUser(espacesVerts, Password), TypePatrimoine.EspaceVert), (Host.CreateUser(batimentsSansCollectivite, Password), TypePatrimoine.Batiment) };
            int id;
            using (var scope = Behind.Scope(espacesVerts))
            {
                // The building has no collectivity: a type granted "without collectivity" covers it.
                id = Batiment(scope, prefix).Id;
                foreach (var (userId, type) in affectations)
                    Behind.Insert(scope, "utilisateuraffectationtyppat", "code_uatp", "code_user, code_type_patrimoine, fsans_collectivite", "@p0, @p1, @p2", userId, (int)type, type == TypePatrimoine.Batiment);
            }

            // The green-spaces user does not see the building; the user granted buildings without
            // collectivity does.
            Assert.DoesNotContain(Get(Client(espacesVerts), "api/PatrimoineMobileSansCaracteristique"), p => (int)p["Id"] == id);
            Assert.Contains(Get(Client(batimentsSansCollectivite), "api/PatrimoineMobileSansCaracteristique"), p => (int)p["Id"] == id);
        }

        [Fact]
        public void DeclarativeElementIsCreatedUnderItsBuildingThenItsQuantityAndStateUpdatedAndItsTypeLinked()
        {
            var login = NewLogin();
            Host.CreateUser(login, Password);
            int batiment;
            using (var scope = Behind.Scope(login))
                batiment = Batiment(scope, "E" + Behind.Suffix()).Id;
            // The state, a group (code_type_ed 2) and a type under that group (code_type_ed 1,
            // parent groupe) that the element is later linked to.
            var etat = InterventionsData.Insert("etat_patrimoine", "code_etat_patrimoine, masq_type_patrimoine, libelle", 0, "Usé " + login);
            var groupe = InterventionsData.Insert("elementdeclaratif", "code_ed, libelle, masq_type_patrimoine, modifiable, code_icone, code_type_ed", "Mobilier urbain " + login, 0, true, 0, 2);
            var type = InterventionsData.Insert("elementdeclaratif", "code_ed, libelle, masq_type_patrimoine, modifiable, code_icone, code_type_ed, code_ed_pere", "Banc " + login, 0, true, 0, 1, groupe);
            var client = Client(login);

            // The element is created under the building with a quantity of 3. Its returned JSON is
            // PUT back with a quantity of 5 and the new state (201), then linked to the type
            // (201).
            var element = Read(Send(client, HttpMethod.Post, "api/ElementDeclaratifPatrimoineMobile", new { Text = "Bancs " + login, Quantite = 3m, PatrimoinePereId = batiment, NumeroPatrimoine3 = "N3-" + login }), HttpStatusCode.Created);
            var id = (int)element["Id"];
            element["Quantite"] = 5m;
            element["EtatPatrimoineId"] = etat;
            Read(Send(client, HttpMethod.Put, "api/ElementDeclaratifPatrimoineMobile", element), HttpStatusCode.Created);
            var lien = (int)Read(Send(client, HttpMethod.Post, "api/PatrimoineElementDeclaratif", new { PatrimoineId = id, ElementDeclaratifId = type }), HttpStatusCode.Created)["Id"];

            // The number and the state are stored on the element itself, while the quantity 5 and
            // the parent building are on its one Affectations row.
            var stocke = Db(db => db.Set<ElementDeclaratifPatrimoine>().AsNoTracking().Include(e => e.Affectations).Single(e => e.Id == id));
            Assert.Equal(("N3-" + login, etat, 5m, batiment), (stocke.NumeroPatrimoine3, stocke.EtatPatrimoineId, stocke.Affectations.Single().Quantite, stocke.Affectations.Single().PatrimoinePereId));
            Assert.Equal(id, Db(db => db.Set<PatrimoineElementDeclaratif>().Single(l => l.Id == lien).PatrimoineId));
            Assert.Contains(Get(client, "api/ElementsDeclaratifs"), g => (int)g["Id"] == type);
        }

        /// <summary>
        /// The folder of this machine where the attachments of the equipment characteristics are
        /// kept: the application parameter CheminRacineDesPiecesJointesAnother, which the desktop
        /// application's configuration holds (used when the user has no documents path of his own).
        /// </summary>
        private static string DossierPiecesJointes()
        {
            // The folder is made under the temp path; CreateDirectory does nothing if it already
            // exists. The parameter then points the attachments root at it.
            var dossier = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "dalrozo-pieces-jointes");
            System.IO.Directory.CreateDirectory(dossier);
            InterventionsData.SetParametre(ParametreConfigApplication.CheminRacineDesPiecesJointesAnother, valeurText: dossier);
            return dossier;
        }

        [Fact]
        public void CharacteristicReadingIsUpsertedWithItsMistypedDateRepairedAndItsAttachedFileFetched()
        {
            var login = NewLogin();
            Host.CreateUser(login, Password);
            // A Batiment category holding a date characteristic. The attachment below is a file
            // written into the attachments folder and recorded by file name only.
            var categorie = InterventionsData.Insert("categoriecaracteristique", "code_cat, libelle, masq_type_tiers, masq_type_patrimoine, masq_type_autre, ordre, factif", "Dates " + login, 0, (int)TypePatrimoine.Batiment, 0, 0, true);
            var date = InterventionsData.Insert("caracteristique", "code_ct, libelle, code_cat, code_type_val_caracteristique, ordre, obligatoire, freleve, factif", "Mise en service " + login, categorie, (int)TypeValeurCaracteristique.Date, 0, false, false, true);
            var nomFichier = "plan-" + login + ".txt";
            System.IO.File.WriteAllText(System.IO.Path.Combine(DossierPiecesJointes(), nomFichier), "Plan " + login);
            int batiment, pieceJointe;
            using (var scope = Behind.Scope(login))
            {
                batiment = Batiment(scope, "C" + Behind.Suffix()).Id;
                pieceJointe = Behind.Add(scope, new PieceJointe { NomDuFichier = nomFichier, Libelle = "Plan" }).Id;
            }
            var client = Client(login);

            // Year 202 is stored and answered as 2020: 202-05-03 comes back as 2020-05-03.
            var lecture = Read(Send(client, HttpMethod.Post, "api/EquipementValeursCaracteristiques", new { PatrimoineId = batiment, CaracteristiqueId = date, ValeurDate = new DateTime(202, 5, 3) }), HttpStatusCode.Created);
            Assert.Equal(new DateTime(2020, 5, 3), (DateTime)lecture["ValeurDate"]);
            // The same building and characteristic posted again update the existing reading; the
            // Id stays the same. A date of 1500-01-01 is stored as 2000-01-01, and the file is
            // attached.
            var relecture = Read(Send(client, HttpMethod.Post, "api/EquipementValeursCaracteristiques", new { PatrimoineId = batiment, CaracteristiqueId = date, ValeurDate = new DateTime(1500, 1, 1), PieceJointeId = pieceJointe }), HttpStatusCode.Created);

            Assert.Equal((int)lecture["Id"], (int)relecture["Id"]);
            // Only one reading exists for the date characteristic after both POSTs, so Single
            // holds.
            var valeurs = Get(client, "api/EquipementValeursCaracteristiques/PatrimoineId?patrimoineId=" + batiment).Where(v => (int)v["CaracteristiqueId"] == date).ToList();
            Assert.Equal(new DateTime(2000, 1, 1), (DateTime)valeurs.Single()["ValeurDate"]);
            // GetFile answers the text of the attached file, read from the attachments folder.
            Assert.Equal("Plan " + login, client.GetAsync("api/EquipementValeursCaracteristiques/GetFile/" + (int)lecture["Id"]).Result.Content.ReadAsStringAsync().Result);
            // Characteristic 182 is one of those the building's creation fills. Its reading has no
            // file, so GetFile answers 500 with the Strings.FichierInexistant message.
            var sansFichier = Get(client, "api/EquipementValeursCaracteristiques/PatrimoineId?patrimoineId=" + batiment).First(v => (int)v["CaracteristiqueId"] == 182);
            var refus = client.GetAsync("api/EquipementValeursCaracteristiques/GetFile/" + (int)sansFichier["Id"]).Result;
            Assert.Equal(HttpStatusCode.InternalServerError, refus.StatusCode);
            Assert.Contains(Strings.FichierInexistant, refus.Content.ReadAsStringAsync().Result);
        }

        /// <summary>Ids of <paramref name="rows"/> in the order they came, restricted to <paramref name="ids"/>.</summary>
        private static int[] Order(JToken rows, params int[] ids) => rows.Select(r => (int)r["Id"]).Where(ids.Contains).ToArray();

        [Fact]
        public void CharacteristicCatalogueComesAsTreesWithTheirCategoriesAndDefaultValues()
        {
            var login = NewLogin();
            Host.CreateUser(login, Password);
            const string colonnes = "code_ct, libelle, code_cat, code_type_val_caracteristique, ordre, obligatoire, freleve, factif";
            // One category is for Batiment assets and the other only for Agent tiers, so the
            // characteristics of the second must stay out of the asset catalogue.
            var categorie = InterventionsData.Insert("categoriecaracteristique", "code_cat, libelle, masq_type_tiers, masq_type_patrimoine, masq_type_autre, ordre, factif", "Toiture " + login, 0, (int)TypePatrimoine.Batiment, 0, 0, true);
            var autreCategorie = InterventionsData.Insert("categoriecaracteristique", "code_cat, libelle, masq_type_tiers, masq_type_patrimoine, masq_type_autre, ordre, factif", "Agents " + login, (int)TypeTiers.Agent, 0, 0, 0, true);
            // The inner Insert runs first, so the parent "Couverture" exists before the child
            // "Tuiles", whose code_ct_pere is the parent's id. The parent id is then read back
            // from the child.
            var enfant = InterventionsData.Insert("caracteristique", colonnes + ", code_ct_pere", "Tuiles " + login, categorie, (int)TypeValeurCaracteristique.Liste, 0, false, false, true, InterventionsData.Insert("caracteristique", colonnes, "Couverture " + login, categorie, (int)TypeValeurCaracteristique.Liste, 0, false, false, true));
            var parent = Db(db => db.Set<Caracteristique>().Single(c => c.Id == enfant).CaracteristiquePereId.Value);
            var horsPatrimoine = InterventionsData.Insert("caracteristique", colonnes, "Permis " + login, autreCategorie, (int)TypeValeurCaracteristique.Texte, 0, false, false, true);
            // The same pattern makes a list value "Romanes" under "Terre cuite", and the default
            // value points a declarative element's parent characteristic at "Terre cuite".
            var valeurEnfant = InterventionsData.Insert("caracteristiqueliste", "code_cv, libelle, code_ct, code_cv_pere", "Romanes", enfant, InterventionsData.Insert("caracteristiqueliste", "code_cv, libelle, code_ct", "Terre cuite", parent));
            var valeurParent = Db(db => db.Set<CaracteristiqueListe>().Single(v => v.Id == valeurEnfant).ParentId.Value);
            var defaut = InterventionsData.Insert("caracteristiquevaleurdefaut", "code_ed_ct, code_ed, code_ct, code_cv_defaut",
                InterventionsData.Insert("elementdeclaratif", "code_ed, libelle, masq_type_patrimoine, modifiable, code_icone, code_type_ed", "Toit " + login, 0, true, 0, 1), parent, valeurParent);
            var client = Client(login);

            // The parent comes before its child, and the Agent characteristic is left out.
            Assert.Equal(new[] { parent, enfant }, Order(Get(client, "api/Caracteristiques/Patrimoine"), parent, enfant, horsPatrimoine));
            Assert.Contains(enfant, Get(client, "api/Caracteristiques/PatrimoineIdentifiers").Single(g => (string)g["Key"] == "Caracteristique")["Value"].Values<int>());
            // The flattened tree also lists the parent value before its child.
            Assert.Equal(new[] { valeurParent, valeurEnfant }, Order(Get(client, "api/CaracteristiqueListes/FlattenedTree"), valeurParent, valeurEnfant));
            Assert.Equal(new[] { categorie }, Order(Get(client, "api/CategoriesCaracteristique/Patrimoine"), categorie, autreCategorie));
            Assert.Equal(new[] { defaut }, Order(Get(client, "api/CaracteristiqueValeurDefaut/Patrimoine"), defaut));
            // At least the parent and the child are counted.
            Assert.True((int)Get(client, "api/Caracteristiques/Count") >= 2);
        }

        [Fact]
        public void InterventionReferenceListsAreServed()
        {
            var login = NewLogin();
            Host.CreateUser(login, Password);
            // Each pair holds an endpoint and the id of the row just inserted into its table. The
            // loop requires each list to contain its own row.
            var listes = new (string url, int id)[]
            {
                ("api/TypesActivite", InterventionsData.Insert("type_activite", "code_type_activite, libelle, activite_parc_auto, farchive", "Élagage " + login, false, false)),
                ("api/NaturesActivite", InterventionsData.Insert("nature_d_activite", "code_nature_activite, libelle, farchive, frequestonly", "Voirie " + login, false, false)),
                ("api/NaturesDesTravaux", InterventionsData.Insert("nature_des_travaux", "code_nature_travaux, libelle, nature_parcauto", "Maçonnerie " + login, false)),
                ("api/ObjetsDesInterventions", InterventionsData.Insert("objet_intervention", "code_objet, libelle", "Fuite " + login)),
                ("api/HeuresSupplementaires", InterventionsData.Insert("taux_heure_supp", "code_heure_supp, taux_heure_supp, libelle", 0.25m, "Nuit " + login)),
                ("api/EtatsPatrimoines", InterventionsData.Insert("etat_patrimoine", "code_etat_patrimoine, masq_type_patrimoine, libelle", 0, "Neuf " + login)),
            };
            var client = Client(login);

            foreach (var (url, id) in listes)
                Assert.Contains(Get(client, url), r => (int)r["Id"] == id);
        }
    }
}
