/*
 * These tests drive the host's HTTP endpoints through clients from Host. They call them
 * anonymously, as a logged-in user, or with Mobile as the third argument of Host.Client, and check
 * status codes, content types and bodies. Each test creates its own user under a login made unique
 * by NewLogin, so tests sharing the database do not collide. Some tests also open a Host scope to
 * read the database directly and confirm what a call stored or left alone.
 */
using System;
using System.Diagnostics;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Xml.Linq;
using Dalrozo.Data;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.SelfHosting;
using Newtonsoft.Json.Linq;
using Unity;
using Xunit;

namespace Dalrozo.Tests
{
    /// <summary>
    /// The platform jobs: liveness, licence check, cross-domain policy, user directory and
    /// client configuration, through the host's HTTP pipeline as the clients call them.
    /// </summary>
    public class PlatformJobsTests
    {
        /// <summary>
        /// Passed as the third argument of Host.Client by the mobile tests, and used as the
        /// User-Agent product name in the licence test.
        /// </summary>
        private const string Mobile = "DalrozoMobile";

        /// <summary>
        /// "plat" plus the first 10 hex digits of a new GUID gives a 14-character login that
        /// differs on each call.
        /// </summary>
        private static string NewLogin() => "plat" + Guid.NewGuid().ToString("N").Substring(0, 10);

        private static JArray GetArray(HttpClient client, string url)
        {
            // Blocks on Result. The status is asserted before parsing, so an error page fails on
            // its status rather than on a JSON parse error.
            var response = client.GetAsync(url).Result;
            Assert.Equal(HttpStatusCode.OK, response.StatusCode);
            return JArray.Parse(response.Content.ReadAsStringAsync().Result);
        }

        [Fact]
        public void ServerAnswersPingVersionAndClock()
        {
            var login = NewLogin();
            Host.CreateUser(login, "secret");

            var test = Host.Client(login, "secret").GetAsync("api/Test").Result;
            Assert.Equal(HttpStatusCode.OK, test.StatusCode);
            Assert.Equal("text/html", test.Content.Headers.ContentType.MediaType);
            // Strings.ConnexionOK is HTML-encoded before the search because the page carries the
            // text encoded as HTML.
            Assert.Contains(WebUtility.HtmlEncode(Strings.ConnexionOK), test.Content.ReadAsStringAsync().Result);

            // Anonymous: the ping and the version the installer and the clients read before logging in.
            // The ping reads the database: api/Test must have left the program's configuration readable.
            var ping = Host.Client().GetAsync("api/Licence/GetLicence").Result;
            // The body is passed as the failure message, so a failing ping shows the server's
            // error.
            Assert.True(ping.IsSuccessStatusCode, ping.Content.ReadAsStringAsync().Result);
            var version = Host.Client().GetAsync("api/ParametresServeurOffline/CurrentVersion").Result.Content.ReadAsAsync<string>().Result;
            // The version served must equal the file version of the assembly that holds
            // DalrozoSelfHostConfiguration.
            Assert.Equal(FileVersionInfo.GetVersionInfo(typeof(DalrozoSelfHostConfiguration).Assembly.Location).FileVersion, version);

            var clock = Host.Client(login, "secret", Mobile).GetAsync("api/ParametresServeur/CurrentDateTime").Result;
            Assert.Equal(HttpStatusCode.OK, clock.StatusCode);
            // A window of one minute either side of local time allows for request delay. It relies
            // on the server and the test sharing the same clock.
            Assert.InRange(clock.Content.ReadAsAsync<DateTime>().Result, DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
        }

        [Fact]
        public void CheckLicenseWithoutALicenceRefusesTheMobileDeviceAndRecordsNothing()
        {
            var login = NewLogin();
            Host.CreateUser(login, "secret");
            // "dev" plus 12 hex digits. The same identifier is searched for afterwards in
            // address-type labels and in connected machine names.
            var device = "dev" + Guid.NewGuid().ToString("N").Substring(0, 12);
            var client = Host.Client(login, "secret", Mobile);
            // The User-Agent is what triggers the check. The last call in this test, made without
            // it, succeeds.
            client.DefaultRequestHeaders.UserAgent.ParseAdd(Mobile + "/2.1");

            // With no licence, the mobile device is refused with status 500.
            Assert.Equal(HttpStatusCode.InternalServerError, client.GetAsync("api/Licence/CheckLicense?identifier=" + device).Result.StatusCode);

            using (var scope = Host.Scope())
            {
                var context = scope.Resolve<IDbContext>();
                // StartsWith is used because a stored label would begin with the identifier.
                Assert.False(context.Set<TypeAdresse>().Any(t => t.Libelle.StartsWith(device)));
                Assert.False(context.Set<UtilisateurConnecte>().Any(u => u.MachineName == device));
            }
            // Without a User-Agent nothing is checked nor recorded.
            Assert.True(Host.Client(login, "secret").GetAsync("api/Licence/CheckLicense?identifier=" + device).Result.IsSuccessStatusCode);
        }

        [Fact]
        public void CrossDomainPolicyIsServedAnonymously()
        {
            var response = Host.Client().GetAsync("crossdomain.xml").Result;

            // Assert.True with the body as its message shows the server's answer when the status
            // is wrong.
            Assert.True(HttpStatusCode.OK == response.StatusCode, response.Content.ReadAsStringAsync().Result);
            Assert.Equal("text/x-cross-domain-policy", response.Content.Headers.ContentType.MediaType);
            Assert.Equal("cross-domain-policy", XDocument.Parse(response.Content.ReadAsStringAsync().Result).Root.Name.LocalName);
        }

        [Fact]
        public void UserDirectoryHasNoPasswordsAndMapsALoginToItsAgent()
        {
            var login = NewLogin();
            int tiersId;
            // The Tiers is saved in its own scope so that its Id exists before CreateUser links
            // the new user to it through tiersId.
            using (var scope = Host.Scope())
            {
                var context = scope.Resolve<IContext>();
                var tiers = context.Insert(new Tiers { Nom = "Agent " + login, Actif = true, InsizeTs = DateTime.Now }, false);
                context.SaveChanges();
                tiersId = tiers.Id;
            }
            var id = Host.CreateUser(login, "secret", tiersId: tiersId);
            var client = Host.Client(login, "secret", Mobile);

            // Single fails if the login is missing from the directory or appears twice.
            var user = (JObject)GetArray(client, "api/Utilisateurs").Single(u => (string)u["Login"] == login);
            Assert.Equal(id, (int)user["Id"]);
            Assert.Equal(login, (string)user["Name"]);
            // No property whose name contains "pass" in any case, and no Salt or Mdp property, may
            // appear in the entry.
            Assert.DoesNotContain(user.Properties(), p => p.Name.IndexOf("pass", StringComparison.OrdinalIgnoreCase) >= 0 || p.Name == "Salt" || p.Name == "Mdp");

            // The login is sent upper-cased and still maps to the agent, so the lookup must not
            // depend on case.
            Assert.Equal(tiersId, client.GetAsync("api/Utilisateurs/GetAgentId?login=" + login.ToUpperInvariant()).Result.Content.ReadAsAsync<int?>().Result);
            // An unknown login yields a null agent id rather than an error.
            Assert.Null(client.GetAsync("api/Utilisateurs/GetAgentId?login=inconnu" + login).Result.Content.ReadAsAsync<int?>().Result);
        }

        [Fact]
        public void MobileDownloadsItsOwnUserParameters()
        {
            var login = NewLogin();
            var id = Host.CreateUser(login, "secret");
            var other = Host.CreateUser(login + "o", "secret");
            // Each user gets a row whose valeur_int is that user's own id, because @p0 is used
            // twice. For user 42, the row holds 42, so the returned IntValue shows whose row came
            // back.
            using (var scope = Host.Scope())
                foreach (var user in new[] { id, other })
                    scope.Resolve<IDbContext>().Database.ExecuteSqlCommand("INSERT INTO utilisateur_configuration (code_user, code_parametre, valeur_int, upsize_ts) VALUES (@p0, @p1, @p0, LOCALTIMESTAMP)",
                        user, (int)ParametreConfigUtilisateur.Stock_CodeMagasin);
            var client = Host.Client(login, "secret", Mobile);

            // Single proves that only one row is returned: the second user's parameter is not sent
            // to this user.
            Assert.Equal(id, (int)GetArray(client, "api/ConfigurationUtilisateur/Mobile").Single()["IntValue"]);
            Assert.Equal(0, client.GetAsync("api/Actions/Count").Result.Content.ReadAsAsync<int>().Result);
        }
    }
}
