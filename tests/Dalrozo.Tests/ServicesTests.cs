/*
 * These tests resolve services from a Host scope after seeding data with raw SQL or IContext
 * inserts, then check what the services return. Rows are named with a fresh suffix, and results
 * are filtered to the ids just created, so other rows in the shared database do not disturb the
 * assertions. The licence test attaches a MemoryAppender to the "DalrozoWeb" logger to capture
 * what is logged. It removes the appender in finally.
 */
using System;
using System.Data.Entity;
using System.Linq;
using System.Net.Http;
using Dalrozo.Data;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Services.Ressources;
using log4net.Appender;
using Unity;
using Xunit;

namespace Dalrozo.Tests
{
    /// <summary>
    /// Services as the host's container builds them, on the PostgreSQL database.
    /// </summary>
    public class ServicesTests
    {
        /// <summary>
        /// The first 8 hex digits of a new GUID, upper-cased, appended to names to keep rows from
        /// different runs apart.
        /// </summary>
        private static string NewSuffix() => Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

        [Fact]
        public void ConfigurationApplicationReturnsTypedValuesAndTheDefaultForAMissingParameter()
        {
            var stored = ParametreConfigApplication.BBD_DescriptionDeLaBase;
            var missing = ParametreConfigApplication.LibelleMonAsterCourt;
            using (var scope = Host.Scope())
            {
                var database = scope.Resolve<IDbContext>().Database;
                // An upsert, so a row left by an earlier run is reset to the same values. All four
                // value columns are filled so that one row can be read back as string, bool, int,
                // decimal and enum.
                database.ExecuteSqlCommand("INSERT INTO application_configuration (code_parametre, valeur_text, valeur_bool, valeur_int, valeur_real, upsize_ts) VALUES (@p0, 'Base de test', true, 3, 2.5, LOCALTIMESTAMP) "
                    + "ON CONFLICT (code_parametre) DO UPDATE SET valeur_text = 'Base de test', valeur_bool = true, valeur_int = 3, valeur_real = 2.5", (int)stored);
                // Deleting the row makes sure the missing parameter is really absent.
                database.ExecuteSqlCommand("DELETE FROM application_configuration WHERE code_parametre = @p0", (int)missing);
                var service = scope.Resolve<IConfigurationApplicationService>();

                Assert.Equal("Base de test", service.GetValue<string>(stored));
                Assert.True(service.GetValue<bool>(stored));
                Assert.Equal(3, service.GetValue<int?>(stored));
                Assert.Equal(2.5m, service.GetValue<decimal>(stored));
                Assert.Equal(TypeValeurCaracteristique.Liste, service.GetValue<TypeValeurCaracteristique>(stored));

                // For a missing parameter, reference and nullable types come back null and int
                // comes back as its default of 0.
                Assert.Null(service.GetValue<string>(missing));
                Assert.Null(service.GetValue<bool?>(missing));
                Assert.Equal(0, service.GetValue<int>(missing));
            }
        }

        [Fact]
        public void TiersServiceFindsTiersByRoleTypeAndIds()
        {
            var suffix = NewSuffix();
            using (var scope = Host.Scope())
            {
                var context = scope.Resolve<IContext>();
                // Inserts a supplier and saves it to obtain its Id, then gives it the Livreur role
                // starting yesterday, with an optional end date.
                Fournisseur NewFournisseur(string nom, bool actif, DateTime? finDuRole)
                {
                    var fournisseur = context.Insert(new Fournisseur { Nom = nom + suffix, Type = TypeTiers.Fournisseur, Actif = actif, InsizeTs = DateTime.Now }, false);
                    context.SaveChanges();
                    context.Insert(new TiersRole { TiersId = fournisseur.Id, RoleId = RoleId.Livreur, DateDeDebut = DateTime.Today.AddDays(-1), DateDeFin = finDuRole }, false);
                    context.SaveChanges();
                    return fournisseur;
                }
                // The three suppliers are an active one with an open role, an inactive one, and
                // one whose role ends today.
                var livreur = NewFournisseur("Livreur", true, null);
                var inactif = NewFournisseur("Inactif", false, null);
                var ancien = NewFournisseur("Ancien", true, DateTime.Today);
                var collectivite = context.Insert(new Tiers { Nom = "Ville" + suffix, Type = TypeTiers.Collectivite, Actif = true, InsizeTs = DateTime.Now }, false);
                context.SaveChanges();
                var ids = new[] { livreur.Id, inactif.Id, ancien.Id, collectivite.Id };
                var service = scope.Resolve<ITiersService>();

                // Only the active supplier with an open role counts as a livreur: the inactive one
                // and the one whose role ends today are left out.
                Assert.Equal(new[] { livreur.Id }, service.GetLivreurs().Select(t => t.Id).Where(id => ids.Contains(id)).ToArray());
                Assert.Equal(new[] { collectivite.Id }, service.GetServicesByType(TypeTiers.Collectivite).Select(t => t.Id).Where(id => ids.Contains(id)).ToArray());
                // livreur.Id is passed twice but comes back once, and the inactive supplier is
                // excluded. Both sides are sorted because the service's order is not checked.
                Assert.Equal(new[] { livreur.Id, ancien.Id, collectivite.Id }.OrderBy(id => id),
                    service.GetTiersFromIds(new[] { livreur.Id, inactif.Id, ancien.Id, collectivite.Id, livreur.Id }).Select(t => t.Id).ToList().OrderBy(id => id));
            }
        }

        [Fact]
        public void WithoutALicenceRowRegisterApplicationVersionLogsAndDoesNotThrow()
        {
            // The cast to the hierarchy Logger is needed to attach an appender directly.
            var logger = (log4net.Repository.Hierarchy.Logger)log4net.LogManager.GetLogger("DalrozoWeb").Logger;
            var appender = new MemoryAppender();
            logger.AddAppender(appender);
            try
            {
                using (var scope = Host.Scope())
                {
                    var service = scope.Resolve<ILicence210Service>();
                    // The test expects the database to hold no licence row.
                    Assert.Null(service.GetLicence210());

                    // Record.Exception returns null when nothing is thrown.
                    Assert.Null(Record.Exception(() => service.RegisterApplicationVersion()));
                    Assert.Contains(appender.GetEvents(), e => e.RenderedMessage == "Connexion à la base DALROZO...");
                }
            }
            finally
            {
                // Removing the appender in finally stops it from collecting events in later tests.
                logger.RemoveAppender(appender);
            }
        }
    }
}
