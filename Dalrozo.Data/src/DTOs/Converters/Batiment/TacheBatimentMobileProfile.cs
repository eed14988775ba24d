/*
 * Configures AutoMapper maps in both directions between building tasks and their mobile form. The
 * outward map reuses the member settings of the Tache to TacheMobile map, while the return map
 * leaves eight related members out of the mapping.
 */
using Dalrozo.Data.DTOs.Batiment;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Batiment;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Batiment
{
    public class TacheBatimentMobileProfile : Profile
    {
        public TacheBatimentMobileProfile()
        {
            CreateMap<TacheBatiment, TacheBatimentMobile>()
                .IncludeBase<Tache, TacheMobile>()
                ;
            CreateMap<TacheBatimentMobile, TacheBatiment>()
                .ForMember(dest => dest.ServiceExecutant, opt => opt.Ignore())
                .ForMember(dest => dest.NatureActivite, opt => opt.Ignore())
                .ForMember(dest => dest.TypeActivite, opt => opt.Ignore())
                .ForMember(dest => dest.Equipements, opt => opt.Ignore())
                .ForMember(dest => dest.HeuresAgent, opt => opt.Ignore())
                .ForMember(dest => dest.HeuresVehicule, opt => opt.Ignore())
                .ForMember(dest => dest.DiversFournitures, opt => opt.Ignore())
                .ForMember(dest => dest.PiecesJointes, opt => opt.Ignore())
            ;
        }
    }
}
