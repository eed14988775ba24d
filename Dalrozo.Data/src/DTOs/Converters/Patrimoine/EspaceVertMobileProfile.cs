/*
 * Defines the two-way AutoMapper conversion between the EspaceVert model and EspaceVertMobile,
 * configured the same way as the Batiment profile.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    public class EspaceVertMobileProfile : Profile
    {
        public EspaceVertMobileProfile()
        {
            // Takes its member rules from the PatrimoineEquipement to EquipementMobile map.
            CreateMap<Models.Patrimoine.EspaceVert, EspaceVertMobile>()
                .IncludeBase<PatrimoineEquipement, EquipementMobile>();


            // The nine ignored members are never set from the DTO. Mapping onto a loaded
            // EspaceVert therefore keeps them, and configuration validation does not report them
            // as unmapped.
            CreateMap<EspaceVertMobile, Models.Patrimoine.EspaceVert>()

                .ForMember(dest => dest.Adresses, opt => opt.Ignore())
                .ForMember(dest => dest.Classifications, opt => opt.Ignore())
                .ForMember(dest => dest.Interventions, opt => opt.Ignore())
                .ForMember(dest => dest.Caracteristiques, opt => opt.Ignore())
                .ForMember(dest => dest.Affectations, opt => opt.Ignore())
                .ForMember(dest => dest.CurrentDate, opt => opt.Ignore())
                .ForMember(dest => dest.NaturePatrimoine, opt => opt.Ignore())
                .ForMember(dest => dest.BonsRoleTiers, opt => opt.Ignore())
                 .ForMember(dest => dest.PiecesJointes, opt => opt.Ignore())
                     ;
        }
    }
}
