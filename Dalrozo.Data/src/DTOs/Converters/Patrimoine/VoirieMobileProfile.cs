/*
 * Maps road (Voirie) entities to their mobile DTO and back. The forward map reuses the equipment
 * rules, and the reverse map restates the ignored members.
 */
using AutoMapper;

using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;


namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    using Voirie = Dalrozo.Data.Models.Patrimoine.Voirie;
    public class VoirieMobileProfile : Profile
    {
        public VoirieMobileProfile()
        {
            // IncludeBase applies the PatrimoineEquipement to EquipementMobile member rules here,
            // covering addresses, quantity and parent id. It works with IncludeAllDerived on that
            // base map.
            CreateMap<Voirie, VoirieMobile>()
                .IncludeBase<PatrimoineEquipement, EquipementMobile>()
                ;

            // This reverse map repeats the base reverse map's ignores, so mapping a VoirieMobile
            // back leaves the same members unset.
            CreateMap<VoirieMobile, Voirie>()
                .ForMember((Voirie dest) => dest.Adresses, opt => opt.Ignore())
                .ForMember((Voirie dest) => dest.Classifications, opt => opt.Ignore())
                .ForMember((Voirie dest) => dest.Interventions, opt => opt.Ignore())
                .ForMember((Voirie dest) => dest.Caracteristiques, opt => opt.Ignore())
                .ForMember((Voirie dest) => dest.Affectations, opt => opt.Ignore())
                .ForMember((Voirie dest) => dest.CurrentDate, opt => opt.Ignore())
                .ForMember((Voirie dest) => dest.NaturePatrimoine, opt => opt.Ignore())
                .ForMember((Voirie dest) => dest.BonsRoleTiers, opt => opt.Ignore())
                .ForMember((Voirie dest) => dest.PiecesJointes, opt => opt.Ignore())
                ;
        }
    }
}
