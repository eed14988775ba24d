/*
 * Defines AutoMapper maps in both directions between TacheEspaceVert and TacheEspaceVertMobile.
 * The outgoing map reuses the member rules of the Tache to TacheMobile map through IncludeBase, so
 * that base map must be registered in the same configuration.
 */
using Dalrozo.Data.DTOs.EspaceVert;
using Dalrozo.Data.Models.EspaceVert;

using AutoMapper;

using System.Linq.Expressions;

namespace Dalrozo.Data.DTOs.Converters.EspaceVert
{
    public class TacheEspaceVertMobileProfile : Profile
    {
        public TacheEspaceVertMobileProfile()
        {
            CreateMap<TacheEspaceVert, TacheEspaceVertMobile>()
               .IncludeBase<Models.Interventions.Tache, DTOs.Interventions.TacheMobile>();

            // On the way back, the listed members are ignored, so mapping a mobile DTO leaves them
            // at the destination's existing or default values.
            CreateMap<TacheEspaceVertMobile, TacheEspaceVert>()
                .ForMember(dest => dest.ServiceExecutant, opt => opt.Ignore())
                .ForMember(dest => dest.NatureActivite, opt => opt.Ignore())
                .ForMember(dest => dest.TypeActivite, opt => opt.Ignore())
                .ForMember(dest => dest.Equipements, opt => opt.Ignore())
                .ForMember(dest => dest.HeuresAgent, opt => opt.Ignore())
                .ForMember(dest => dest.HeuresVehicule, opt => opt.Ignore())
                .ForMember(dest => dest.DiversFournitures, opt => opt.Ignore())
                .ForMember(dest => dest.PiecesJointes, opt => opt.Ignore());
        }
    }
}
