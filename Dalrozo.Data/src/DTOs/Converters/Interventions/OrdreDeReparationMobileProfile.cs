/*
 * Configures AutoMapper conversion in both directions between OrdreDeReparation and
 * OrdreDeReparationMobile. The outgoing map copies the members whose names match, with no extra
 * rules.
 */
using Dalrozo.Data.DTOs.ParcAuto;
using Dalrozo.Data.Models.ParcAuto;

using AutoMapper;

using System.Linq.Expressions;

namespace Dalrozo.Data.DTOs.Converters.Interventions
{
    public class OrdreDeReparationMobileProfile : Profile
    {
        public OrdreDeReparationMobileProfile()
        {
            CreateMap<OrdreDeReparation, OrdreDeReparationMobile>();

            // Ten destination members are ignored: ServiceExecutant, Vehicule, Vehicules,
            // NatureActivite, PatrimoineAffectation, MaitreDOeuvre, HeuresAgent, HeuresVehicule,
            // DiversFournitures and PiecesJointes. They keep their existing or default values, and
            // only the other name-matched members come from the DTO.
            CreateMap<OrdreDeReparationMobile, OrdreDeReparation>()
                .ForMember(dest => dest.ServiceExecutant, opt => opt.Ignore())
                .ForMember(dest => dest.Vehicule, opt => opt.Ignore())
                .ForMember(dest => dest.Vehicules, opt => opt.Ignore())
                .ForMember(dest => dest.NatureActivite, opt => opt.Ignore())
                .ForMember(dest => dest.PatrimoineAffectation, opt => opt.Ignore())
                .ForMember(dest => dest.MaitreDOeuvre, opt => opt.Ignore())
                .ForMember(dest => dest.HeuresAgent, opt => opt.Ignore())
                .ForMember(dest => dest.HeuresVehicule, opt => opt.Ignore())
                .ForMember(dest => dest.DiversFournitures, opt => opt.Ignore())
                .ForMember(dest => dest.PiecesJointes, opt => opt.Ignore());
        }
    }
}
