/*
 * Maps InterventionPatrimoine to InterventionPatrimoineMobile and back. The reverse map ignores
 * Patrimoine, PatrimoineAffectation and Controles, so these keep their existing or default values
 * when a mobile DTO is mapped onto the entity.
 */
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Patrimoine;

using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Interventions
{
    public class InterventionPatrimoineMobileProfile : Profile
    {
        public InterventionPatrimoineMobileProfile()
        {
            CreateMap<InterventionPatrimoine, InterventionPatrimoineMobile>();

            CreateMap<InterventionPatrimoineMobile, InterventionPatrimoine>()
                .ForMember(dest => dest.Patrimoine, opt => opt.Ignore())
                .ForMember(dest => dest.PatrimoineAffectation, opt => opt.Ignore())
                .ForMember(dest => dest.Controles, opt => opt.Ignore());
        }
    }
}
