/*
 * Defines the two-way AutoMapper conversion between EquipementValeurCaracteristique and its mobile
 * DTO, following the same pattern as the element-level profile.
 */
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    public class EquipementValeurCaracteristiqueMobileProfile : Profile
    {
        public EquipementValeurCaracteristiqueMobileProfile()
        {
            // Builds on the shared ValeurCaracteristique map, so base members follow its rules.
            CreateMap<EquipementValeurCaracteristique, EquipementValeurCaracteristiqueMobile>()
                .IncludeBase<ValeurCaracteristique, ValeurCaracteristiqueMobile>();

            // The five ignored members are not taken from the DTO, so mapping onto an existing
            // entity leaves them as they are.
            CreateMap<EquipementValeurCaracteristiqueMobile, EquipementValeurCaracteristique>()
                .ForMember(dest => dest.EquipementReleveCaracteristiques, opt => opt.Ignore())
                .ForMember(dest => dest.EquipementValeurCaracteristiqueListes, opt => opt.Ignore())
                .ForMember(dest => dest.Caracteristique, opt => opt.Ignore())
                .ForMember(dest => dest.CaracteristiqueListe, opt => opt.Ignore())
                .ForMember(dest => dest.PieceJointe, opt => opt.Ignore());
        }
    }
}
