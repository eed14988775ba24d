/*
 * Builds the rows the intervention tests need, and checks that adding a repair order for a vehicle
 * numbers it, grants it, links it to the vehicle's assignment, sets its entry date and creates a
 * billing row for it. InterventionsData writes rows in three ways: raw SQL through IDbContext for
 * application parameters and for tables given a random id, Behind.Add for simple entities, and,
 * for interventions and work orders, the steps the test itself follows: Insert through IContext,
 * then the service's OnAdded, then SaveChanges. SetParametre and Insert each open and dispose a
 * Host scope of their own. The other helpers resolve their services from the scope the caller
 * passes.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Security.Principal;
using Dalrozo.Data;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.Magasins;
using Dalrozo.Data.Services.ParcAuto;
using Unity;
using Xunit;

namespace Dalrozo.Tests
{
    /// <summary>
    /// Rows the intervention jobs need, created as the desktop application or the services create them.
    /// </summary>
    internal static class InterventionsData
    {
        /// <summary>An application parameter, as the desktop application's configuration stores it.</summary>
        public static void SetParametre(ParametreConfigApplication parametre, int? valeurInt = null, string valeurText = null, bool? valeurBool = null)
        {
            // The scope lives only for this one command. ON CONFLICT on code_parametre makes this
            // an upsert, so a second call for the same parameter replaces all three values instead
            // of failing. Each value left null is passed as DBNull.Value, so it is stored as SQL
            // NULL.
            using (var scope = Host.Scope())
                scope.Resolve<IDbContext>().Database.ExecuteSqlCommand(
                    "INSERT INTO application_configuration (code_parametre, valeur_int, valeur_text, valeur_bool, upsize_ts) VALUES (@p0, @p1, @p2, @p3, LOCALTIMESTAMP) " +
                    "ON CONFLICT (code_parametre) DO UPDATE SET valeur_int = @p1, valeur_text = @p2, valeur_bool = @p3, upsize_ts = LOCALTIMESTAMP",
                    (int)parametre, (object)valeurInt ?? DBNull.Value, (object)valeurText ?? DBNull.Value, (object)valeurBool ?? DBNull.Value);
        }

        /// <summary>
        /// Shared by every caller of Insert. Random is not thread-safe, and test classes run in
        /// parallel, so each draw from it is taken under a lock.
        /// </summary>
        private static readonly Random Ids = new Random();

        /// <summary>A row the program never creates itself (the desktop application does), inserted with an id of its own.</summary>
        public static int Insert(string table, string columns, params object[] values)
        {
            int id;
            // The upper bound of Next is exclusive, so ids fall between 100000000 and 2147483646.
            lock (Ids)
                id = Ids.Next(100000000, int.MaxValue);
            // The id takes @p0, so there is one placeholder more than there are values. For
            // example, two values give "@p0, @p1, @p2". For this reason columns must name the id
            // column first and then one column per value, in the same order. upsize_ts is appended
            // after them and filled with LOCALTIMESTAMP.
            var parameters = string.Join(", ", Enumerable.Range(0, values.Length + 1).Select(i => "@p" + i));
            using (var scope = Host.Scope())
                scope.Resolve<IDbContext>().Database.ExecuteSqlCommand("INSERT INTO " + table + " (" + columns + ", upsize_ts) VALUES (" + parameters + ", LOCALTIMESTAMP)",
                    new object[] { id }.Concat(values).ToArray());
            return id;
        }

        public static Tiers Tiers(IUnityContainer scope, string nom)
            => Behind.Add(scope, new Tiers { Type = TypeTiers.DiversTiers, Nom = nom, Actif = true, InsizeTs = DateTime.Now });

        /// <summary>
        /// A new NatureService is created first on each call, so that CodeNatureService refers to a
        /// row that exists.
        /// </summary>
        public static Service Service(IUnityContainer scope, string nom, decimal tauxHoraire = 0)
        {
            var nature = Behind.Add(scope, new NatureService { Libelle = "Nature " + nom });
            return Behind.Add(scope, new Service { Type = TypeTiers.Service, Nom = nom, Actif = true, InsizeTs = DateTime.Now, CodeNatureService = nature.Id, TauxHoraire = tauxHoraire, UpsizeTs = DateTime.Now });
        }

        /// <summary>
        /// The qualification and the agent are given the same hourly rate.
        /// </summary>
        public static Agent Agent(IUnityContainer scope, string nom, decimal tauxHoraire)
        {
            var qualification = Behind.Add(scope, new Qualification { Libelle = "Q " + nom, TauxHoraire = tauxHoraire });
            return Behind.Add(scope, new Agent { Type = TypeTiers.Agent, Nom = nom, Actif = true, InsizeTs = DateTime.Now, QualificationId = qualification.Id, TauxHoraire = tauxHoraire, UpsizeTs = DateTime.Now });
        }

        /// <summary>A vehicle with its current assignment, as the fleet module stores it.</summary>
        public static Vehicule Vehicule(IUnityContainer scope, string libelle)
            => Behind.Add(scope, new Vehicule
            {
                Libelle = libelle, LibelleComplet = libelle, DateEntree = DateTime.Now.AddYears(-1),
                Affectations = new List<PatrimoineAffectation> { new PatrimoineAffectation { DateDebut = DateTime.Now.AddYears(-1), Quantite = 1 } },
            });

        /// <summary>An intervention added as the controllers add one: inserted, OnAdded, saved.</summary>
        public static Intervention Intervention(IUnityContainer scope, string objet, int tiersDemandeurId, int? tiersGestionnaireId = null, EtatDemande etat = EtatDemande.Envoyee)
        {
            // OnAdded runs on the inserted entity before SaveChanges, so whatever it sets or adds
            // is saved by that same SaveChanges call.
            var context = scope.Resolve<IContext>();
            var intervention = context.Insert(new Intervention { Objet = objet, TiersDemandeurId = tiersDemandeurId, TiersGestionnaireId = tiersGestionnaireId, EtatDemande = etat, DateDeLaDemande = DateTime.Now, EtatTravaux = EtatTravaux.PasCommence }, true);
            scope.Resolve<IInterventionService>().OnAdded(intervention);
            context.SaveChanges();
            return intervention;
        }

        public static BonDeTravaux BonDeTravaux(IUnityContainer scope, Intervention intervention, int serviceExecutantId)
        {
            var context = scope.Resolve<IContext>();
            // Both the navigation property and the InterventionId key are set from the
            // intervention passed in.
            var bon = context.Insert(new BonDeTravaux { Intervention = intervention, InterventionId = intervention.Id, ServiceExecutantId = serviceExecutantId, DateDuBon = DateTime.Now, EtatTravaux = EtatTravaux.PasCommence }, true);
            scope.Resolve<IBonsDeTravauxService>().OnAdded(bon);
            context.SaveChanges();
            return bon;
        }
    }

    public class InterventionsTests
    {
        [Fact]
        public void RepairOrderOfAVehicleIsNumberedGrantedAndTakesTheVehicleAssignment()
        {
            // The login is also built into the names of the service, the vehicle and the order, so
            // the rows made by this run can be told apart.
            var login = "orv" + Behind.Suffix();
            Host.CreateUser(login, "secret");
            using (var scope = Behind.Scope(login))
            {
                var atelier = InterventionsData.Service(scope, "Garage " + login);
                var vehicule = InterventionsData.Vehicule(scope, "Camion " + login);
                var context = scope.Resolve<IContext>();

                // The order is inserted with no Numero, with EtatDemande set to Aucun and with no
                // assignment id. Each of these is what the assertions below expect OnAdded and
                // SaveChanges to fill in or change.
                var ordre = context.Insert(new OrdreDeReparation { Objet = "Freins " + login, Vehicule = vehicule, VehiculeId = vehicule.Id, ServiceExecutantId = atelier.Id, DateOR = DateTime.Now, EtatDemande = EtatDemande.Aucun, EtatTravaux = EtatTravaux.PasCommence }, true);
                scope.Resolve<IOrdresDeReparationService>().OnAdded(ordre);
                context.SaveChanges();

                Assert.Matches(@"^\d+$", ordre.Numero);
                Assert.Equal(EtatDemande.Accorde, ordre.EtatDemande);
                // The Vehicule helper gives the vehicle exactly one assignment, so Single()
                // returns the assignment the order is expected to reference.
                Assert.Equal(vehicule.Affectations.Single().Id, ordre.PatrimoineAffectationId);
                Assert.NotNull(ordre.DateEntree);
                // The billing row is looked up through IDbContext by the order's id.
                Assert.True(scope.Resolve<IDbContext>().Set<BonsFacturation>().Any(b => b.OrdreDeReparationId == ordre.Id));
            }
        }

    }
}
