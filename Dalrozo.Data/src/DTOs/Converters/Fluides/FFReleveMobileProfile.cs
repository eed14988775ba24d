/*
 * Maps FFReleve to FFReleveMobile by matching member names, and maps back while ignoring
 * PDCPatrimoine, so a mobile payload never assigns it.
 */
using Dalrozo.Data.DTOs.Fluides;
using Dalrozo.Data.Models.Fluides;

using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Fluides
{
    public class FFReleveMobileProfile : Profile
    {
        public FFReleveMobileProfile()
        {
            CreateMap<FFReleve, FFReleveMobile>();

            CreateMap<FFReleveMobile, FFReleve>()
                .ForMember(dest => dest.PDCPatrimoine, opt => opt.Ignore());
        }
    }
}
