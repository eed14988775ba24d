/*
 * AutoMapper profile mapping DemandeFournitureLigne one way onto
 * DemandeFournitureLigneSimpleOdataDTO, member by name.
 */
using Dalrozo.Data.DTOs.Odata.Stock;
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Magasins
{
    public class DemandeFournitureLigneSimpleProfile : Profile
    {
        public DemandeFournitureLigneSimpleProfile()
        {
            CreateMap<DemandeFournitureLigne, DemandeFournitureLigneSimpleOdataDTO>();
        }
    }
}
