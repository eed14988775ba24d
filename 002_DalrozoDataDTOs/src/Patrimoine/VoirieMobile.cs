using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(Voirie))]
    public class VoirieMobile : EquipementMobile
    {

    }
}
