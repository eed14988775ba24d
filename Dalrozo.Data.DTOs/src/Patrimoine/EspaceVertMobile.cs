/*
 * EspaceVert equipment adding no members, only its own source type.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(Models.Patrimoine.EspaceVert))]
    public class EspaceVertMobile : EquipementMobile
    {
    }
}
