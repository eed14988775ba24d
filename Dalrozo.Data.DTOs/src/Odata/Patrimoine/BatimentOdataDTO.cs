/*
 * Building DTO mapped from Batiment, whose getters always return TypePatrimoine BATIMENT, icon
 * code 2 and equipment type code 0.
 */
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(Models.Patrimoine.Batiment))]
    public class BatimentOdataDTO : PatrimoineEquipementOdataDTO
    {
        public override TypePatrimoine TypePatrimoine { get { return TypePatrimoine.BATIMENT; } }

        public override int CodeIcone { get { return 2; } }

        public override int CodeTypeEquipement { get { return 0; } }
    }
}
