/*
 * Registers AutoMapper maps in both directions between Equipement and EquipementOdataDTO. The
 * outbound map also applies to subclasses whose own maps name it as their base.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    public class EquipementOdataProfile : Profile
    {
        public EquipementOdataProfile() : base()
        {
            // EQUIPEMENT
            CreateMap<Equipement, EquipementOdataDTO>()
                .IncludeAllDerived();

            // Reuses the PatrimoineOdataDTO-to-Patrimoine configuration, so the shared base
            // members map the same way for equipment.
            CreateMap<EquipementOdataDTO, Equipement>()
                .IncludeBase<PatrimoineOdataDTO, Models.Patrimoine.Patrimoine>();
        }
    }
}
