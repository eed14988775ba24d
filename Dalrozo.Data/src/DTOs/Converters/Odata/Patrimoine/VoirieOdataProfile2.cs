/*
 * Defines two-way maps between Voirie and VoirieOdata2DTO, each inheriting the
 * PatrimoineEquipement Odata2 map for all shared members.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    public class VoirieOdataProfile2 : Profile
    {
        public VoirieOdataProfile2()
        {
            // VOIRIE
            CreateMap<Models.Patrimoine.Voirie, VoirieOdata2DTO>()
                .IncludeBase<PatrimoineEquipement, PatrimoineEquipementOdata2DTO>();

            // Through the chain down to PatrimoineOdata2DTO, this reverse map also inherits the
            // ignored NaturePatrimoine member.
            CreateMap<VoirieOdata2DTO, Models.Patrimoine.Voirie>()
                .IncludeBase<PatrimoineEquipementOdata2DTO, PatrimoineEquipement>();
        }
    }
}
