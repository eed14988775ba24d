/*
 * Green-space DTO mapped from EspaceVert, whose getters always return TypePatrimoine ESPACE_VERT,
 * icon code 4 and equipment type code 1.
 */
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(Models.Patrimoine.EspaceVert))]
    public class EspaceVertOdataDTO : PatrimoineEquipementOdataDTO
    {
        public override TypePatrimoine TypePatrimoine { get { return TypePatrimoine.ESPACE_VERT; } }

        public override int CodeIcone { get { return 4; } }

        public override int CodeTypeEquipement { get { return 1; } }
    }
}
