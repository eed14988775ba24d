/*
 * Defines two-way maps between Voirie and VoirieOdataDTO. Each direction inherits its
 * PatrimoineEquipement map, so Voirie reuses the rules set at the equipment and patrimoine levels.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    public class VoirieOdataProfile: Profile
    {
        public VoirieOdataProfile() : base()
        {
            // VOIRIE
            CreateMap<Models.Patrimoine.Voirie, VoirieOdataDTO>()
                .IncludeBase<PatrimoineEquipement, PatrimoineEquipementOdataDTO>();

            // Chains to the PatrimoineEquipementOdataDTO reverse map, and through it to Equipement
            // and Patrimoine.
            CreateMap<VoirieOdataDTO, Models.Patrimoine.Voirie>()
                .IncludeBase<PatrimoineEquipementOdataDTO, PatrimoineEquipement>();
        }
    }
}
