using System;
using System.Globalization;
using System.Threading;
using Dalrozo.Data.Models.Patrimoine;
using Xunit;

namespace Dalrozo.Tests
{
    public class ModelsTests
    {
        [Fact]
        public void PeriodiciteDescribesItsRuleInFrench()
        {
            Thread.CurrentThread.CurrentCulture = Thread.CurrentThread.CurrentUICulture = new CultureInfo("fr-FR");
            var periodicite = new Periodicite
            {
                TypePeriodicite = TypePeriodicite.Hebdomadaire,
                Valeur = 2,
                Lundi = true,
                Mercredi = true,
                Vendredi = true,
                DateDebut = new DateTime(2026, 1, 5),
                DateFin = new DateTime(2026, 6, 30)
            };

            Assert.Equal("Toutes les 2 semaines le lundi, mercredi et vendredi à compter du 05/01/2026 jusqu'au 30/06/2026", periodicite.ToString());
        }
    }
}
