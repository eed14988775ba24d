/*
 * Defines the two-way AutoMapper conversion between
 * ElementDeclaratifPatrimoineValeurCaracteristique and ElementValeurCaracteristiqueMobile.
 */
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    public class ElementValeurCaracteristiqueMobileProfile : Profile
    {
        public ElementValeurCaracteristiqueMobileProfile()
        {
            // Inherits the member rules of the ValeurCaracteristique to
            // ValeurCaracteristiqueMobile map, which must be registered in the same configuration.
            CreateMap<ElementDeclaratifPatrimoineValeurCaracteristique, ElementValeurCaracteristiqueMobile>()
                .IncludeBase<ValeurCaracteristique, ValeurCaracteristiqueMobile>();

            // On the way back, the six ignored members, including PatrimoineElementDeclaratif and
            // PieceJointe, are not read from the DTO. The destination keeps its current values for
            // them, while the other members are copied by name.
            CreateMap<ElementValeurCaracteristiqueMobile, ElementDeclaratifPatrimoineValeurCaracteristique>()
                .ForMember(dest => dest.PatrimoineElementDeclaratif, opt => opt.Ignore())
                .ForMember(dest => dest.ElementDeclaratifReleveCaracteristiques, opt => opt.Ignore())
                .ForMember(dest => dest.ElementDeclaratifValeurCaracteristiqueListes, opt => opt.Ignore())
                .ForMember(dest => dest.Caracteristique, opt => opt.Ignore())
                .ForMember(dest => dest.CaracteristiqueListe, opt => opt.Ignore())
                .ForMember(dest => dest.PieceJointe, opt => opt.Ignore());
        }
    }
}
