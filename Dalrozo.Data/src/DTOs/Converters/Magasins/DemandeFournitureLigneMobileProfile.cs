/*
 * AutoMapper profile pairing DemandeFournitureLigne with DemandeFournitureLigneMobile in both
 * directions, with name matching alone going out to the DTO.
 */
using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Magasins
{
    public class DemandeFournitureLigneMobileProfile : Profile
    {
        public DemandeFournitureLigneMobileProfile()
        {
            CreateMap<DemandeFournitureLigne, DemandeFournitureLigneMobile>();

            // Mapping back skips seven navigation members, including Article, PatrimoineHOM and
            // DemandeFourniture, so AutoMapper never sets these references from a mobile DTO and
            // fills the other members by name.
            CreateMap<DemandeFournitureLigneMobile, DemandeFournitureLigne>()
                .ForMember(dest => dest.Article, opt => opt.Ignore())
                .ForMember(dest => dest.ArticleMagasin, opt => opt.Ignore())
                .ForMember(dest => dest.BonDeSortieArticles, opt => opt.Ignore())
                .ForMember(dest => dest.DemandeFourniture, opt => opt.Ignore())
                .ForMember(dest => dest.LivraisonLignes, opt => opt.Ignore())
                .ForMember(dest => dest.MagasinReservation, opt => opt.Ignore())
                .ForMember(dest => dest.PatrimoineHOM, opt => opt.Ignore())
                ;
        }
    }
}
