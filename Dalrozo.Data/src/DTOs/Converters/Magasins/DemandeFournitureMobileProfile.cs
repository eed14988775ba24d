/*
 * AutoMapper profile mapping DemandeFourniture to DemandeFournitureMobile and back. The outgoing
 * map relies on name matching alone, while the reverse map excludes the request's related objects.
 */
using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Magasins
{
    public class DemandeFournitureMobileProfile : Profile
    {
        public DemandeFournitureMobileProfile()
        {
            CreateMap<DemandeFourniture, DemandeFournitureMobile>();

            // Twelve navigation members, among them Patrimoine, Magasin, Tache and PiecesJointes,
            // are ignored. An incoming mobile request therefore leaves these references as they
            // are on the entity, and AutoMapper does not try to build them from the DTO.
            CreateMap<DemandeFournitureMobile, DemandeFourniture>()
                .ForMember(dest => dest.BonDeTravaux, opt => opt.Ignore())
                .ForMember(dest => dest.OrdreDeReparation, opt => opt.Ignore())
                .ForMember(dest => dest.Patrimoine, opt => opt.Ignore())
                .ForMember(dest => dest.Priorite, opt => opt.Ignore())
                .ForMember(dest => dest.Tache, opt => opt.Ignore())
                .ForMember(dest => dest.TiersDemandeur, opt => opt.Ignore())
                .ForMember(dest => dest.ServiceGestionnaire, opt => opt.Ignore())
                .ForMember(dest => dest.PiecesJointes, opt => opt.Ignore())
                .ForMember(dest => dest.PatrimoineAffectation, opt => opt.Ignore())
                .ForMember(dest => dest.Magasin, opt => opt.Ignore())
                .ForMember(dest => dest.ProprietairePatrimoine, opt => opt.Ignore())
                .ForMember(dest => dest.ServicePatrimoine, opt => opt.Ignore())
                ;
        }
    }
}
