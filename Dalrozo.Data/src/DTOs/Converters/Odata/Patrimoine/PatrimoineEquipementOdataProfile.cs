/*
 * Maps PatrimoineEquipement to and from PatrimoineEquipementOdataDTO, chaining into the Equipement
 * maps so inherited members follow a single configuration.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    public class PatrimoineEquipementOdataProfile : Profile
    {
        public PatrimoineEquipementOdataProfile()
        {
            // EQUIPEMENT
            CreateMap<PatrimoineEquipement, PatrimoineEquipementOdataDTO>()
                .IncludeAllDerived();

            // Pulls in the EquipementOdataDTO reverse map, which itself includes the Patrimoine
            // base, giving a three-level chain.
            CreateMap<PatrimoineEquipementOdataDTO, PatrimoineEquipement>()
                .IncludeBase<EquipementOdataDTO, Equipement>();
        }
    }
}
