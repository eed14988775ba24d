/*
 * Tests the SQLite database that the api/DalrozoDb endpoint builds for a mobile user, and the
 * MobileLog rows that record each download. Each test makes a fresh user from a GUID suffix, opens
 * a mobile client for that user and calls GetDalrozoDb. Three tests first seed server rows with
 * CreateData and then look for those rows by id in the downloaded file through InFile and Scalar.
 * Log reads back the server's log rows so that a test can compare their order and text.
 */
using System;
using System.Data.SQLite;
using System.IO;
using System.Linq;
using System.Linq.Expressions;
using System.Net;
using System.Net.Http;
using Dalrozo.Data;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Unity;
using Xunit;

namespace Dalrozo.Tests
{
    /// <summary>The offline database the mobile application downloads (api/DalrozoDb).</summary>
    public class OfflineDatabaseTests
    {
        /// <summary>
        /// Ids of the seeded rows, which the tests look up in the downloaded file.
        /// </summary>
        private class Data { public int Service, Intervention, Batiment, Valeur, Demande; }

        /// <summary>
        /// An open intervention managed by a new service, on a building that carries a characteristic
        /// value, and a supply request of that service for the building.
        /// </summary>
        private static Data CreateData(string suffix)
        {
            // All seeding shares one scope, so each row is saved through the same context.
            using (var scope = Host.Scope())
            {
                var context = scope.Resolve<IContext>();
                // The raw SQL below uses this handle for tables that are written directly instead
                // of through entities.
                var database = ((IDbContext)context).Database;
                // Rows the desktop application stores, without this server's validation.
                ((IDbContext)context).ValidateOnSaveEnabled = false;
                // Settings and the characteristics catalogue come from the desktop application.
                database.ExecuteSqlCommand("INSERT INTO application_configuration (code_parametre, valeur_bool, upsize_ts) SELECT @p0, false, LOCALTIMESTAMP WHERE NOT EXISTS (SELECT 1 FROM application_configuration WHERE code_parametre = @p0)",
                    (int)ParametreConfigApplication.GestionCMBox);
                // The new category code is the table's maximum plus one (a maximum of 7 gives 8),
                // or 1 on an empty table; RETURNING hands it back and Single requires exactly one
                // row.
                var categorie = database.SqlQuery<int>("INSERT INTO categoriecaracteristique (code_cat, libelle, masq_type_tiers, masq_type_patrimoine, masq_type_autre, ordre, factif, upsize_ts) SELECT COALESCE(MAX(code_cat), 0) + 1, @p0, 0, @p1, 0, 1, true, LOCALTIMESTAMP FROM categoriecaracteristique RETURNING code_cat",
                    "Bâti " + suffix.Substring(0, 8), (int)TypePatrimoine.Batiment).Single();
                // A text-valued characteristic in that category, with its code numbered the same
                // way; the value row below refers to it.
                var caracteristique = database.SqlQuery<int>("INSERT INTO caracteristique (code_ct, libelle, code_cat, code_type_val_caracteristique, ordre, obligatoire, freleve, factif, upsize_ts) SELECT COALESCE(MAX(code_ct), 0) + 1, @p0, @p1, @p2, 1, false, false, true, LOCALTIMESTAMP FROM caracteristique RETURNING code_ct",
                    "Toiture " + suffix.Substring(0, 8), categorie, (int)TypeValeurCaracteristique.Texte).Single();

                var service = context.Insert(new Tiers { Nom = "Service " + suffix, Actif = true, InsizeTs = DateTime.Now }, false);
                var batiment = context.Insert(new Batiment { Libelle = "Bâtiment " + suffix, NumeroPatrimoine1 = "B" + suffix, DateEntree = DateTime.Today }, false);
                // The affectation is attached before the SaveChanges below, so it is stored
                // together with the building.
                batiment.Affectations = new[] { new PatrimoineAffectation { Patrimoine = batiment, DateDebut = DateTime.Today, Quantite = 1, Niveau = 1, LibelleComplet = batiment.Libelle } };
                // The intervention, value and request below use service.Id and batiment.Id, so
                // these rows are saved first.
                context.SaveChanges();
                var intervention = context.Insert(new Intervention { Objet = "Fuite " + suffix, DateDeLaDemande = DateTime.Now, EtatDemande = EtatDemande.Envoyee, EtatTravaux = EtatTravaux.EnCours, TiersDemandeurId = service.Id, TiersGestionnaireId = service.Id, NombreDEquipements = 1 }, false);
                var valeur = context.Insert(new EquipementValeurCaracteristique { PatrimoineId = batiment.Id, CaracteristiqueId = caracteristique, ValeurTexte = "Ardoise " + suffix, DateReleve = DateTime.Today }, false);
                var demande = context.Insert(new DemandeFourniture { Objet = "Joints " + suffix, DateDemande = DateTime.Now, EtatDemande = EtatDemande.Envoyee, TypeVentil = TypeVentil.Service, TiersDemandeurId = service.Id, PatrimoineId = batiment.Id }, false);
                // Saved before the link row, which needs intervention.Id.
                context.SaveChanges();
                // Ties the building to the intervention; the first test expects this pair in
                // InterventionPatrimoine.
                context.Insert(new InterventionPatrimoine { InterventionId = intervention.Id, PatrimoineId = batiment.Id, Repartition = 100 }, false);
                context.SaveChanges();
                return new Data { Service = service.Id, Intervention = intervention.Id, Batiment = batiment.Id, Valeur = valeur.Id, Demande = demande.Id };
            }
        }

        /// <summary>The client the mobile application opens: product, user agent and device headers.</summary>
        private static HttpClient Mobile(string login, string device)
        {
            // Logs in with the same password that each test gives Host.CreateUser.
            var client = Host.Client(login, "secret", "DalrozoMobile");
            client.DefaultRequestHeaders.UserAgent.ParseAdd("DalrozoMobile/1.0");
            // Each test sends its own suffix-based device id in this header.
            client.DefaultRequestHeaders.Add("DeviceId", device);
            return client;
        }

        /// <summary>Opens the downloaded file with SQLite for the checks, then deletes it.</summary>
        private static void InFile(HttpResponseMessage response, Action<SQLiteConnection> check)
        {
            // On failure the response body is the assertion message, so a server error shows its
            // text.
            Assert.True(response.StatusCode == HttpStatusCode.OK, response.Content.ReadAsStringAsync().Result);
            Assert.Equal("application/x-sqlite3", response.Content.Headers.ContentType.MediaType);
            // SQLite reads a file, so the bytes are written to a temporary path first.
            var file = Path.GetTempFileName();
            File.WriteAllBytes(file, response.Content.ReadAsByteArrayAsync().Result);
            try
            {
                // With Pooling=False, disposing the connection closes the file, so the delete in
                // the finally block can succeed.
                using (var db = new SQLiteConnection("Data Source=" + file + ";Version=3;Pooling=False;").OpenAndReturn())
                    check(db);
            }
            finally
            {
                File.Delete(file);
            }
        }

        /// <summary>
        /// Binds id to $id and returns the first column of the first row. SQLite hands back
        /// integers as long, so callers compare against long values.
        /// </summary>
        private static object Scalar(SQLiteConnection db, string sql, int id)
        {
            using (var command = new SQLiteCommand(sql, db))
            {
                command.Parameters.AddWithValue("$id", id);
                return command.ExecuteScalar();
            }
        }

        /// <summary>
        /// Rows are ordered by Id to get their insert order. ToList runs the query before the
        /// strings are joined in memory, giving entries such as "Info &lt;label&gt;".
        /// </summary>
        private static string[] Log(Expression<Func<MobileLog, bool>> filter)
        {
            using (var scope = Host.Scope())
                return scope.Resolve<IDbContext>().Set<MobileLog>().Where(filter).OrderBy(l => l.Id).ToList().Select(l => l.Statut + " " + l.Libelle).ToArray();
        }

        [Fact]
        public void TheUsersDatabaseHoldsItsInterventionEquipmentAndValueAndTheDownloadIsLogged()
        {
            // The GUID suffix keeps logins and seeded labels distinct between runs; its first 8
            // characters go into the login and device id.
            var suffix = Guid.NewGuid().ToString("N");
            var login = "odb" + suffix.Substring(0, 8);
            Host.CreateUser(login, "secret");
            var data = CreateData(suffix);
            var mobile = Mobile(login, "dev-" + suffix.Substring(0, 8));

            var response = mobile.GetAsync("api/DalrozoDb/GetDalrozoDb?deviceId=dev1").Result;
            InFile(response, db =>
            {
                Assert.Equal("Fuite " + suffix, Scalar(db, "SELECT Objet FROM Interventions WHERE _id = $id", data.Intervention));
                // The column comes back as long, so the building id is cast to match.
                Assert.Equal((long)data.Batiment, Scalar(db, "SELECT PatrimoineId FROM InterventionPatrimoine WHERE InterventionId = $id", data.Intervention));
                Assert.Equal("Bâtiment " + suffix, Scalar(db, "SELECT Libelle FROM Patrimoines WHERE _id = $id AND TypePatrimoine = 1", data.Batiment));
                // The building must also have exactly one row in Equipements under the same id.
                Assert.Equal(1L, Scalar(db, "SELECT COUNT(*) FROM Equipements WHERE _id = $id", data.Batiment));
                Assert.Equal("Ardoise " + suffix, Scalar(db, "SELECT ValeurTexte FROM EquipementValeurCaracteristique WHERE _id = $id", data.Valeur));
                // Supply requests come with the stock menu, and menus only with licensed modules:
                // without a licence the request stays on the server.
                Assert.Equal(0L, Scalar(db, "SELECT COUNT(*) FROM DemandeFourniture WHERE _id = $id", data.Demande));
            });

            // The server names this download in the x-downloadid header; confirming it with
            // ok=true writes the third log entry.
            var downloadId = response.Headers.GetValues("x-downloadid").Single();
            Assert.Equal(HttpStatusCode.OK, mobile.GetAsync("api/DalrozoDb/ConfirmDbDownload?downloadId=" + downloadId + "&ok=true").Result.StatusCode);
            // Expected in order: the request, the successful build, then the confirmed download.
            Assert.Equal(new[] { MobileLogStatus.Info + " " + Strings.DemandeTelechargementBaseDonnees, MobileLogStatus.Info + " " + Strings.SuccesConstructionBaseDonnees, MobileLogStatus.Info + " " + Strings.SuccesTelechargementBaseDonnees },
                Log(l => l.EntityId == downloadId && l.EntityType == MobileLogEntityType.DalrozoDb));
        }

        [Fact]
        public void ARangedDownloadOfTheDatabaseAnswersPartialContentWithTheFilesLength()
        {
            var suffix = Guid.NewGuid().ToString("N");
            var login = "odb" + suffix.Substring(0, 8);
            Host.CreateUser(login, "secret");
            var request = new HttpRequestMessage(HttpMethod.Get, "api/DalrozoDb/GetDalrozoDb?deviceId=dev1");
            // Asks for bytes 6 to 15 inclusive, which is 10 bytes.
            request.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(6, 15);

            var response = Mobile(login, "dev-" + suffix.Substring(0, 8)).SendAsync(request).Result;

            Assert.Equal(HttpStatusCode.PartialContent, response.StatusCode);
            // A SQLite file starts with the 16-byte header "SQLite format 3\0", so bytes 6 to 15
            // are " format 3\0".
            Assert.Equal(" format 3\0", System.Text.Encoding.ASCII.GetString(response.Content.ReadAsByteArrayAsync().Result));
            var range = response.Content.Headers.ContentRange;
            Assert.Equal(new long?[] { 6, 15 }, new[] { range.From, range.To });
            // The full length in Content-Range must be longer than the 16-byte header.
            Assert.True(range.Length > 16);

            // A suffix range asks for the file's last bytes.
            var suffixRequest = new HttpRequestMessage(HttpMethod.Get, "api/DalrozoDb/GetDalrozoDb?deviceId=dev1");
            // Asks for the last 16 bytes: with a file of 4096 bytes, From is 4080 and To is 4095.
            suffixRequest.Headers.Range = new System.Net.Http.Headers.RangeHeaderValue(null, 16);
            var fin = Mobile(login, "dev-" + suffix.Substring(0, 8)).SendAsync(suffixRequest).Result;
            var finRange = fin.Content.Headers.ContentRange;
            Assert.Equal(16, fin.Content.ReadAsByteArrayAsync().Result.Length);
            Assert.Equal(new long?[] { finRange.Length - 16, finRange.Length - 1 }, new[] { finRange.From, finRange.To });
        }

        [Fact]
        public void AUserWithoutRightsOnTheManagingServiceGetsADatabaseWithoutItsInterventions()
        {
            var suffix = Guid.NewGuid().ToString("N");
            var login = "odb" + suffix.Substring(0, 8);
            // The returned user id is needed for the affectation row below.
            var userId = Host.CreateUser(login, "secret");
            var data = CreateData(suffix);
            // The user is assigned to a managing service whose id is the seeded one plus
            // 1,000,000, so it is not the service that manages the intervention.
            using (var scope = Host.Scope())
                scope.Resolve<IDbContext>().Database.ExecuteSqlCommand("INSERT INTO utilisateur_affectation (code_user, code_type_affectation, code_entite, upsize_ts) VALUES (@p0, @p1, @p2, LOCALTIMESTAMP)",
                    userId, (short)AffectationType.ServicesGestionnaires, data.Service + 1000000);

            InFile(Mobile(login, "dev-" + suffix.Substring(0, 8)).GetAsync("api/DalrozoDb/GetDalrozoDb?deviceId=dev1").Result, db =>
            {
                // Neither the intervention nor its building link reaches this user's file.
                Assert.Equal(0L, Scalar(db, "SELECT COUNT(*) FROM Interventions WHERE _id = $id", data.Intervention));
                Assert.Equal(0L, Scalar(db, "SELECT COUNT(*) FROM InterventionPatrimoine WHERE InterventionId = $id", data.Intervention));
            });
        }

        [Fact]
        public void ADeviceIdLeavingTheUsersFolderIsRefusedAndTheFailureLogged()
        {
            var suffix = Guid.NewGuid().ToString("N");
            var login = "odb" + suffix.Substring(0, 8);
            var userId = Host.CreateUser(login, "secret");

            // The escaped "/../../x" decodes to a path that climbs out of the user's folder.
            var response = Mobile(login, "dev-" + suffix.Substring(0, 8)).GetAsync("api/DalrozoDb/GetDalrozoDb?deviceId=" + Uri.EscapeDataString("/../../x")).Result;

            Assert.Equal(HttpStatusCode.InternalServerError, response.StatusCode);
            Assert.StartsWith("Invalid device identifier.", response.Content.ReadAsStringAsync().Result);
            // No download id exists here, so the log rows are found by user id: the request, then
            // the failed build.
            Assert.Equal(new[] { MobileLogStatus.Info + " " + Strings.DemandeTelechargementBaseDonnees, MobileLogStatus.Error + " " + Strings.EchecConstructionBaseDonnees },
                Log(l => l.UtilisateurId == userId && l.EntityType == MobileLogEntityType.DalrozoDb));
        }
    }
}
