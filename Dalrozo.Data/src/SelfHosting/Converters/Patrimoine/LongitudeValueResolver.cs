/*
 * Resolves an equipment's longitude from its Longitude-model characteristic through the shared
 * base lookup, yielding null when absent.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.SelfHosting.Converters.Patrimoine
{
    public class LongitudeValueResolver : CaracteristiqueValueResolver, ILongitudeValueResolver
    {
        protected override ModeleCaracteristiqueEnum ModeleCaracteristique => ModeleCaracteristiqueEnum.Longitude;
    }
}
