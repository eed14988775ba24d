/*
 * Registers the same two-way Equipement mapping as EquipementOdataProfile, but for the
 * EquipementOdata2DTO family of types.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    public class EquipementOdataProfile2 : Profile
    {
        public EquipementOdataProfile2()
        {
            // EQUIPEMENT
            CreateMap<Equipement, EquipementOdata2DTO>()
                .IncludeAllDerived();

            // Inherits the PatrimoineOdata2DTO-to-Patrimoine configuration for the shared base
            // members.
            CreateMap <EquipementOdata2DTO, Equipement>()
                .IncludeBase<PatrimoineOdata2DTO, Models.Patrimoine.Patrimoine>();
        }
    }
}
