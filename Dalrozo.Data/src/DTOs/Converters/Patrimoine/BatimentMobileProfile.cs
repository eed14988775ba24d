/*
 * Defines the two-way AutoMapper conversion between the Batiment model and BatimentMobile.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    public class BatimentMobileProfile : Profile
    {
        public BatimentMobileProfile()
        {
            // Reuses the member rules of the PatrimoineEquipement to EquipementMobile map, which
            // must exist in the same configuration.
            CreateMap<Models.Patrimoine.Batiment, BatimentMobile>()
                .IncludeBase<PatrimoineEquipement, EquipementMobile>();


            // The reverse map matches members by name. Each ignored member keeps the value already
            // on the destination, so mapping onto a loaded entity leaves its relations intact.
            CreateMap<BatimentMobile, Models.Patrimoine.Batiment>()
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
