/*
 * Resolves an equipment's latitude from its Latitude-model characteristic through the base lookup,
 * yielding null when absent.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.SelfHosting.Converters.Patrimoine
{
    public class LatitudeValueResolver : CaracteristiqueValueResolver, ILatitudeValueResolver
    {
        protected override ModeleCaracteristiqueEnum ModeleCaracteristique => ModeleCaracteristiqueEnum.Latitude;
    }
}
