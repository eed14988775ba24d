/*
 * Runs after mapping FFVentilConsoMobile to FFVentilConso and overwrites fixed values without
 * reading the source. The counts, start index, power and overrun values become zero, while
 * OrdreConso and Coefficient become one.
 */
using Dalrozo.Data.DTOs.Fluides;
using Dalrozo.Data.Models.Fluides;

namespace Dalrozo.Data.DTOs.Converters.Fluides
{
    public class FFVentilConsoMobileAfterMap : IFFVentilConsoAfterMap
    {
        public void Process(FFVentilConsoMobile source, FFVentilConso destination)
        {
            destination.OrdreConso = 1;

            destination.NombreUnites = 0;
            destination.NombreUnitesIndex = 0;

            destination.IndexDebut = 0;
            destination.PuissanceSouscrite = 0;
            destination.PuissanceAtteinte = 0;
            destination.Depassement = 0;

            destination.Coefficient = 1;
        }
    }
}
