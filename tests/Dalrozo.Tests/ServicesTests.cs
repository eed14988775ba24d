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
        private static string NewSuffix() => Guid.NewGuid().ToString("N").Substring(0, 8).ToUpperInvariant();

        [Fact]
        public void ConfigurationApplicationReturnsTypedValuesAndTheDefaultForAMissingParameter()
        {
            var stored = ParametreConfigApplication.BBD_DescriptionDeLaBase;
            var missing = ParametreConfigApplication.LibelleMonAsterCourt;
            using (var scope = Host.Scope())
            {
                var database = scope.Resolve<IDbContext>().Database;
                database.ExecuteSqlCommand("INSERT INTO application_configuration (code_parametre, valeur_text, valeur_bool, valeur_int, valeur_real, upsize_ts) VALUES (@p0, 'Base de test', true, 3, 2.5, LOCALTIMESTAMP) "
                    + "ON CONFLICT (code_parametre) DO UPDATE SET valeur_text = 'Base de test', valeur_bool = true, valeur_int = 3, valeur_real = 2.5", (int)stored);
                database.ExecuteSqlCommand("DELETE FROM application_configuration WHERE code_parametre = @p0", (int)missing);
                var service = scope.Resolve<IConfigurationApplicationService>();

                Assert.Equal("Base de test", service.GetValue<string>(stored));
                Assert.True(service.GetValue<bool>(stored));
                Assert.Equal(3, service.GetValue<int?>(stored));
                Assert.Equal(2.5m, service.GetValue<decimal>(stored));
                Assert.Equal(TypeValeurCaracteristique.Liste, service.GetValue<TypeValeurCaracteristique>(stored));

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
                Fournisseur NewFournisseur(string nom, bool actif, DateTime? finDuRole)
                {
                    var fournisseur = context.Insert(new Fournisseur { Nom = nom + suffix, Type = TypeTiers.Fournisseur, Actif = actif, InsizeTs = DateTime.Now }, false);
                    context.SaveChanges();
                    context.Insert(new TiersRole { TiersId = fournisseur.Id, RoleId = RoleId.Livreur, DateDeDebut = DateTime.Today.AddDays(-1), DateDeFin = finDuRole }, false);
                    context.SaveChanges();
                    return fournisseur;
                }
                var livreur = NewFournisseur("Livreur", true, null);
                var inactif = NewFournisseur("Inactif", false, null);
                var ancien = NewFournisseur("Ancien", true, DateTime.Today);
                var collectivite = context.Insert(new Tiers { Nom = "Ville" + suffix, Type = TypeTiers.Collectivite, Actif = true, InsizeTs = DateTime.Now }, false);
                context.SaveChanges();
                var ids = new[] { livreur.Id, inactif.Id, ancien.Id, collectivite.Id };
                var service = scope.Resolve<ITiersService>();

                Assert.Equal(new[] { livreur.Id }, service.GetLivreurs().Select(t => t.Id).Where(id => ids.Contains(id)).ToArray());
                Assert.Equal(new[] { collectivite.Id }, service.GetServicesByType(TypeTiers.Collectivite).Select(t => t.Id).Where(id => ids.Contains(id)).ToArray());
                Assert.Equal(new[] { livreur.Id, ancien.Id, collectivite.Id }.OrderBy(id => id),
                    service.GetTiersFromIds(new[] { livreur.Id, inactif.Id, ancien.Id, collectivite.Id, livreur.Id }).Select(t => t.Id).ToList().OrderBy(id => id));
            }
        }

        [Fact]
        public void WithoutALicenceRowRegisterApplicationVersionLogsAndDoesNotThrow()
        {
            var logger = (log4net.Repository.Hierarchy.Logger)log4net.LogManager.GetLogger("DalrozoWeb").Logger;
            var appender = new MemoryAppender();
            logger.AddAppender(appender);
            try
            {
                using (var scope = Host.Scope())
                {
                    var service = scope.Resolve<ILicence210Service>();
                    Assert.Null(service.GetLicence210());

                    Assert.Null(Record.Exception(() => service.RegisterApplicationVersion()));
                    Assert.Contains(appender.GetEvents(), e => e.RenderedMessage == "Connexion à la base DALROZO...");
                }
            }
            finally
            {
                logger.RemoveAppender(appender);
            }
        }

        /// <summary>The nature and the characteristics (number, X, Y) the creation of a building refers to.</summary>
        private static int CreateNature(IUnityContainer scope, string suffix)
        {
            var context = scope.Resolve<IContext>();
            var database = ((IDbContext)context).Database;
            database.ExecuteSqlCommand("INSERT INTO categoriecaracteristique (code_cat, libelle, masq_type_tiers, masq_type_patrimoine, masq_type_autre, ordre, factif, upsize_ts) VALUES (1, 'Général', 0, 0, 0, 0, true, LOCALTIMESTAMP) ON CONFLICT DO NOTHING");
            foreach (var caracteristique in new[] { (107, TypeValeurCaracteristique.Text), (182, TypeValeurCaracteristique.Decimal), (183, TypeValeurCaracteristique.Decimal) })
                database.ExecuteSqlCommand("INSERT INTO caracteristique (code_ct, libelle, code_cat, code_type_val_caracteristique, ordre, obligatoire, freleve, factif, upsize_ts) VALUES (@p0, @p1, 1, @p2, 0, false, false, true, LOCALTIMESTAMP) ON CONFLICT DO NOTHING",
                    caracteristique.Item1, "Caractéristique " + caracteristique.Item1, (int)caracteristique.Item2);
            var nature = context.Insert(new NaturePatrimoine { Libelle = "Nature " + suffix, LibelleComplet = "Nature " + suffix, CodeComplet = ".", TypePatrimoine = TypePatrimoine.Batiment }, false);
            context.SaveChanges();
            return nature.Id;
        }

        [Fact]
        public void PatrimoineCreatesAnEquipmentReadsItWithItsChildrenUpdatesACharacteristicAndArchivesIt()
        {
            var prefix = "T" + NewSuffix();
            int parentId, childId;
            using (var scope = Host.Scope())
            {
                var service = scope.Resolve<IPatrimoineService>();
                var natureId = CreateNature(scope, prefix);

                var parent = service.CreateEquipement(1, natureId, prefix, 1.5m, 2.5m);
                var child = service.CreateEquipementByCodePere(1, natureId, prefix, 1.5m, 2.5m, parent.NumeroPatrimoine1);

                Assert.Equal(prefix + "00001", parent.NumeroPatrimoine1);
                Assert.Equal(prefix + "00002", child.NumeroPatrimoine1);
                Assert.True(parent.Id > 0 && child.Id > 0 && child.Id != parent.Id);
                parentId = parent.Id;
                childId = child.Id;
            }
            using (var scope = Host.Scope())
            {
                var service = scope.Resolve<IPatrimoineService>();

                Assert.Equal(parentId, service.GetEquipementByNumeroPatrimoine1(prefix.ToLowerInvariant() + "00001").Id);
                Assert.Equal(new[] { childId }, service.GetPatrimoineChildren(parentId).Select(p => p.Id).ToArray());

                var coordonneeX = scope.Resolve<IDbContext>().Set<Caracteristique>().Single(c => c.Id == 182);
                service.CreateOrUpdateCaracteristique(childId, coordonneeX, "12");
            }
            using (var scope = Host.Scope())
            {
                var context = scope.Resolve<IContext>();
                var db = (IDbContext)context;
                Assert.Equal(12m, db.Set<EquipementValeurCaracteristique>().Single(v => v.PatrimoineId == childId && v.CaracteristiqueId == 182).ValeurNumerique);

                context.Delete(db.Set<Patrimoine>().Single(p => p.Id == childId));
                context.SaveChanges();

                var service = scope.Resolve<IPatrimoineService>();
                Assert.Empty(service.GetPatrimoineChildren(parentId));
                Assert.True(db.Set<Patrimoine>().AsNoTracking().Single(p => p.Id == childId).Archivage);
            }
        }

        [Fact]
        public void GetPhotoAnswersTheNotAvailableImageForAnAssetWithoutPhoto()
        {
            var prefix = "P" + NewSuffix();
            using (var scope = Host.Scope())
            {
                var context = scope.Resolve<IContext>();
                var equipement = context.Insert(new Batiment { NumeroPatrimoine1 = prefix, Libelle = prefix, LibelleComplet = prefix, NaturePatrimoineId = CreateNature(scope, prefix), DateEntree = DateTime.Now }, false);
                context.SaveChanges();

                var response = scope.Resolve<IPatrimoineService>().GetPhoto(new HttpRequestMessage(), equipement.Id);

                Assert.Equal("photo_" + equipement.Id, response.Content.Headers.ContentDisposition.FileName);
                using (var image = System.Drawing.Image.FromStream(response.Content.ReadAsStreamAsync().Result))
                    Assert.True(image.Width > 0);
            }
        }
    }
}
