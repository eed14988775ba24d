/*
 * AutoMapper profile for a two-way mapping between the patrimoine equipment entity and its mobile
 * DTO. Going to the DTO, it flattens address links and reads quantity and parent id from the
 * current assignment. Going back, it ignores navigation collections and several other entity
 * members, so AutoMapper does not set them.
 */
using AutoMapper;

using System.Linq;

using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.DTOs.References;
using Dalrozo.Data.Models.Patrimoine;


namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    public class EquipementMobileProfile : Profile
    {
        public EquipementMobileProfile()
        {
            // IncludeAllDerived lets maps for derived entity types reuse these member rules. With
            // no current assignment, Quantite defaults to 1 and PatrimoinePereId to null.
            // Otherwise both are copied from that assignment.
            CreateMap<PatrimoineEquipement, EquipementMobile>()
                .IncludeAllDerived()
                .ForMember((EquipementMobile dest) => dest.Adresses, opt => opt.MapFrom(src => src.Adresses.Select(a => a.Adresse)))
                .ForMember((EquipementMobile dest) => dest.Quantite, opt => opt.MapFrom(src => src.AffectationCourante == null ? 1 : src.AffectationCourante.Quantite))
                .ForMember(dest => dest.PatrimoinePereId, opt => opt.MapFrom(src => src.AffectationCourante == null ? (int?)null : src.AffectationCourante.PatrimoinePereId))
                ;

            // Collections, CurrentDate and NaturePatrimoine are not set from the DTO. On a new
            // entity they keep their default values, and on an existing one they are left
            // unchanged.
            CreateMap<EquipementMobile, PatrimoineEquipement>()
                .ForMember((PatrimoineEquipement dest) => dest.Adresses, opt => opt.Ignore())
                .ForMember((PatrimoineEquipement dest) => dest.Classifications, opt => opt.Ignore())
                .ForMember((PatrimoineEquipement dest) => dest.Interventions, opt => opt.Ignore())
                .ForMember((PatrimoineEquipement dest) => dest.Caracteristiques, opt => opt.Ignore())
                .ForMember((PatrimoineEquipement dest) => dest.Affectations, opt => opt.Ignore())
                .ForMember((PatrimoineEquipement dest) => dest.CurrentDate, opt => opt.Ignore())
                .ForMember((PatrimoineEquipement dest) => dest.NaturePatrimoine, opt => opt.Ignore())
                .ForMember((PatrimoineEquipement dest) => dest.BonsRoleTiers, opt => opt.Ignore())
                .ForMember((PatrimoineEquipement dest) => dest.PiecesJointes, opt => opt.Ignore())
                ;
        }
    }
}
