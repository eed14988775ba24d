/*
 * Voirie equipment adding no members, only its own source type.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(Models.Patrimoine.Voirie))]
    public class VoirieMobile : EquipementMobile
    {

    }
}
