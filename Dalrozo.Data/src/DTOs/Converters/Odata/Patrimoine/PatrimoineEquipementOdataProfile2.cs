/*
 * Maps PatrimoineEquipement to and from PatrimoineEquipementOdata2DTO, chaining into the
 * Equipement Odata2 maps so inherited members share one configuration.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    public class PatrimoineEquipementOdataProfile2 : Profile
    {
        public PatrimoineEquipementOdataProfile2()
        {
            // EQUIPEMENT
            CreateMap<PatrimoineEquipement, PatrimoineEquipementOdata2DTO>()
                .IncludeAllDerived();

            // Includes the EquipementOdata2DTO reverse map, which in turn includes the
            // PatrimoineOdata2DTO-to-Patrimoine base.
            CreateMap<PatrimoineEquipementOdata2DTO, PatrimoineEquipement>()
                .IncludeBase<EquipementOdata2DTO, Equipement>();
        }
    }
}
