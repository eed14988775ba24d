/*
 * Runs data-layer checks against the database, using the same Unity registrations the host makes.
 * One static provider is built by CreateProvider, and each test resolves its contexts from scopes
 * opened on it. A row written in one scope is read back through a new scope, so the check goes to
 * the database rather than to a context's cache. The checks cover an insert, read, update and
 * delete round trip, the exceptions raised by Update, sequence numbers taken by two contexts, and
 * the server clock.
 */
using System;
using System.Data.Entity;
using System.Data.Entity.Infrastructure;
using System.IO;
using System.Linq;
using Dalrozo.Data;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Numbering;
using Dalrozo.Data.SelfHosting;
using Dalrozo.Data.Sequencing;
using Dalrozo.Data.Services.Configuration;
using Microsoft.Extensions.DependencyInjection;
using Unity;
using Unity.Lifetime;
using Xunit;

namespace Dalrozo.Tests
{
    public class DataTests
    {
        /// <summary>
        /// The data part of the host's container, registered as DalrozoSelfHostConfiguration.GetContainer does.
        /// </summary>
        internal static ServiceProvider CreateProvider()
        {
            var container = new UnityContainer();
            // Data.DbContext gets HierarchicalLifetimeManager, so each scope's child container
            // keeps its own context. The three interfaces below are all mapped onto it, which is
            // why a context resolved as IContext can be cast to IDbContext and the other way
            // round.
            container.RegisterType(typeof(Data.DbContext), new HierarchicalLifetimeManager());
            container.RegisterType(typeof(IDalrozoDbContext), typeof(Data.DbContext));
            container.RegisterType(typeof(IDbContext), typeof(Data.DbContext));
            container.RegisterType(typeof(IContext), typeof(Data.DbContext));
            // The numbering services are hierarchical too: one instance per scope.
            container.RegisterType<ISequencingService, SequencingService>(new HierarchicalLifetimeManager());
            container.RegisterType<INumberingService, NumberingService>(new HierarchicalLifetimeManager());
            container.RegisterType<INumerotationExterneService, NumerotationExterneService>(new HierarchicalLifetimeManager());
            return new ServiceProvider(container);
        }

        /// <summary>
        /// Built once for the class and shared by every test. Each test opens its own scopes in
        /// using blocks.
        /// </summary>
        private static readonly ServiceProvider Provider = CreateProvider();

        /// <summary>
        /// A Tiers with one address in the given town. The nested Adresse lets the insert check
        /// that keys are filled at both levels of the graph.
        /// </summary>
        private static Tiers NewTiers(string nom, string ville)
        {
            return new Tiers
            {
                Nom = nom,
                Actif = true,
                InsizeTs = DateTime.Now,
                Adresses = new[] { new TiersAdresse { Adresse = new Adresse { Ville = ville } } }
            };
        }

        [Fact]
        public void EntityIsInsertedReadUpdatedAndDeleted()
        {
            // The 32-digit "N" form of a new GUID keeps this row's name apart from rows of other
            // runs.
            var suffix = Guid.NewGuid().ToString("N");
            int id;
            using (var scope = Provider.CreateScope())
            {
                var context = scope.ServiceProvider.GetService<IContext>();
                var tiers = context.Insert(NewTiers("Tiers " + suffix, "Rozoy"), false);
                // The keys are read only after SaveChanges: the assertions expect the database to
                // have filled both the Tiers id and its Adresse id.
                context.SaveChanges();
                id = tiers.Id;
                Assert.True(id > 0);
                Assert.True(tiers.Adresses.Single().Adresse.Id > 0);
            }
            // A second scope gives a new context, so this read comes from the database. Include
            // loads each address with its Adresse in the same query.
            using (var scope = Provider.CreateScope())
            {
                var context = scope.ServiceProvider.GetService<IDbContext>();
                var tiers = context.Set<Tiers>().Include(t => t.Adresses.Select(a => a.Adresse)).Single(t => t.Id == id);
                Assert.Equal("Rozoy", tiers.Adresses.Single().Adresse.Ville);

                // The change is made on the loaded entity and sent through IContext.Update on that
                // same object, then saved.
                tiers.Prenom = "Jeanne";
                ((IContext)context).Update(tiers);
                context.SaveChanges();
            }
            using (var scope = Provider.CreateScope())
            {
                var context = scope.ServiceProvider.GetService<IContext>();
                var tiers = ((IDbContext)context).Set<Tiers>().Single(t => t.Id == id);
                Assert.Equal("Jeanne", tiers.Prenom);

                // ToList takes a copy, so the loop does not enumerate a collection that Delete may
                // change. The addresses are removed before their Tiers, in one SaveChanges.
                foreach (var adresse in tiers.Adresses.ToList())
                    context.Delete(adresse);
                context.Delete(tiers);
                context.SaveChanges();
                Assert.False(((IDbContext)context).Set<Tiers>().Any(t => t.Id == id));
            }
        }

        [Fact]
        public void UpdateOfARowDeletedMeanwhileOrOfASecondCopyOfATrackedRowRaises()
        {
            using (var scope = Provider.CreateScope())
            {
                var context = scope.ServiceProvider.GetService<IContext>();
                var tiers = context.Insert(new Tiers { Nom = "Supprimé", InsizeTs = DateTime.Now }, false);
                context.SaveChanges();
                // A second object with the id of a row this context already tracks is refused with
                // InvalidOperationException.
                Assert.Throws<InvalidOperationException>(() => context.Update(new Tiers { Id = tiers.Id, Nom = "Copie", InsizeTs = DateTime.Now }));

                ((IDbContext)context).Database.ExecuteSqlCommand("DELETE FROM tiers WHERE code_tiers = @p0", tiers.Id);
                tiers.Prenom = "Trop tard";

                // Updating the tracked but vanished row raises DbConcurrencyException rather than
                // silently doing nothing.
                Assert.Throws<DbConcurrencyException>(() => context.Update(tiers));
            }
        }

        [Fact]
        public void SequenceTakenMeanwhileByAnotherContextGivesTheNextNumber()
        {
            // The service is built directly, so both calls below go through the same instance,
            // each with a context from a different scope.
            var sequencing = new SequencingService();
            using (var first = Provider.CreateScope())
            using (var second = Provider.CreateScope())
            {
                var stale = first.ServiceProvider.GetService<IDalrozoDbContext>();
                var id = (int)CodeSequence.LibellePatrimoineDetail;
                // Find loads the sequence row into the first context before the second context
                // takes a number, leaving the first with a stale copy.
                stale.Set<Sequence>().Find(id);

                var other = sequencing.GetNextNumber(second.ServiceProvider.GetService<IDalrozoDbContext>(), id, DateTime.Now);

                // The stale context still gets the number after the other one. For example, if the
                // other context took 41, this call must give 42, not the value its cached row
                // implies.
                Assert.Equal(other + 1, sequencing.GetNextNumber(stale, id, DateTime.Now));
            }
        }

        [Fact]
        public void CurrentDateTimeIsTheServersDate()
        {
            using (var scope = Provider.CreateScope())
            {
                var context = scope.ServiceProvider.GetService<IDbContext>();

                // The database's current time must be within one minute either way of this
                // machine's local clock.
                Assert.InRange(context.GetCurrentDateTime(), DateTime.Now.AddMinutes(-1), DateTime.Now.AddMinutes(1));
            }
        }
    }
}
