using System;
using System.Data.SqlClient;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Http.SelfHost;
using Dalrozo.Data;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.SelfHosting;
using Dalrozo.Utils;
using Npgsql;
using Unity;

namespace Dalrozo.Tests
{
    /// <summary>
    /// The web host as the console program builds it (configuration, container, OData route), served in
    /// memory: the server is created but not opened, and HttpClient sends its requests straight to it.
    /// </summary>
    internal static class Host
    {
        public const string BaseAddress = "http://localhost:9181";

        private static readonly Lazy<HttpSelfHostServer> Server = new Lazy<HttpSelfHostServer>(() =>
        {
            var configuration = new DalrozoSelfHostConfiguration(BaseAddress);
            var server = new HttpSelfHostServer(configuration);
            configuration.MapODataServiceRoute(server);
            return server;
        });

        public static DalrozoSelfHostConfiguration Configuration => (DalrozoSelfHostConfiguration)Server.Value.Configuration;

        /// <summary>A child container, as Web API opens one for each request (BeginScope), serving itself as the IServiceProvider of its context.</summary>
        public static IUnityContainer Scope()
        {
            var scope = Configuration.Container.CreateChildContainer();
            new ServiceProvider(scope);
            return scope;
        }

        public static HttpClient Client(string login = null, string password = null, string product = null)
        {
            var client = new HttpClient(Server.Value, false) { BaseAddress = new Uri(BaseAddress) };
            if (login != null)
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Basic", Convert.ToBase64String(Encoding.UTF8.GetBytes(login + ":" + password)));
            if (product != null)
                client.DefaultRequestHeaders.Add("X-Product", product);
            return client;
        }

        /// <summary>
        /// A user whose password is stored hashed as the desktop application stores it; users are not
        /// created through this server.
        /// </summary>
        public static int CreateUser(string login, string password, bool bloque = false, int? tiersId = null)
        {
            var salt = Guid.NewGuid().ToByteArray();
            // Test classes run in parallel: one user at a time, or two take the same next code.
            lock (Server)
            using (var scope = Scope())
            {
                var database = scope.Resolve<IDbContext>().Database;
                var id = database.SqlQuery<int>("SELECT COALESCE(MAX(code_user), 0) + 1 FROM utilisateur").Single();
                database.ExecuteSqlCommand("INSERT INTO utilisateur (code_user, mdp, nom, login, hashed_pwd, salt, code_tiers_agent, upsize_ts) VALUES (@p0, '', @p1, @p1, @p2, @p3, @p4, LOCALTIMESTAMP)",
                    id, login, new PasswordHasher().HashPassword(password, salt), salt, (object)tiersId ?? DBNull.Value);
                if (bloque)
                    database.ExecuteSqlCommand("INSERT INTO utilisateur_configuration (code_user, code_parametre, valeur_bool, upsize_ts) VALUES (@p0, @p1, true, LOCALTIMESTAMP)",
                        id, (int)ParametreConfigUtilisateur.Compte_bloque);
                return id;
            }
        }
    }
}
