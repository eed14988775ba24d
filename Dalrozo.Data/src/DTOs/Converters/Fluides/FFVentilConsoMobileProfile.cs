/*
 * Maps FFVentilConso to FFVentilConsoMobile by matching member names. The reverse map ignores the
 * FFReleve and FFConsommationType members, so a mobile payload never assigns them.
 */
using Dalrozo.Data.DTOs.Fluides;
using Dalrozo.Data.Models.Fluides;

using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Fluides
{
    public class FFVentilConsoMobileProfile : Profile
    {
        public FFVentilConsoMobileProfile()
        {
            CreateMap<FFVentilConso, FFVentilConsoMobile>();

            CreateMap<FFVentilConsoMobile, FFVentilConso>()
                .ForMember(dest => dest.FFReleve, opt => opt.Ignore())
                .ForMember(dest => dest.FFConsommationType, opt => opt.Ignore());
        }
    }
}
