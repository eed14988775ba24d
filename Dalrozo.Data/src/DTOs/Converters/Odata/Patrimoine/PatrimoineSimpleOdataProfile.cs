/*
 * Defines a one-way map from Patrimoine to the lighter PatrimoineSimpleOdataDTO.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    public class PatrimoineSimpleOdataProfile : AutoMapper.Profile
    {
        public PatrimoineSimpleOdataProfile()
        {
            // TypePatrimoineId receives the enum's underlying integer, because name matching alone
            // would not link it to TypePatrimoine.
            CreateMap<Models.Patrimoine.Patrimoine, PatrimoineSimpleOdataDTO>()
                .ForMember(dest => dest.TypePatrimoineId, opt => opt.MapFrom(src => (int)src.TypePatrimoine));
        }
    }
}
