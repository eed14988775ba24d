using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(EspaceVert))]
    public class EspaceVertMobile : EquipementMobile
    {
    }
}
