/*
 * Building equipment adding no members, only its source type and a reverse converter.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(Models.Patrimoine.Batiment))]
    [AutoMapperTypeConverterReverse(typeof(IBatimentMobileTypeConverter))]
    public class BatimentMobile : EquipementMobile
    {
    }
}
