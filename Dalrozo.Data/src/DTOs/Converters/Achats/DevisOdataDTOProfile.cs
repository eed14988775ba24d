/*
 * Registers an AutoMapper map from Devis entities to their OData DTO, relying on name matching
 * alone.
 */
using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Achats
{
    public class DevisOdataDTOProfile : Profile
    {
        public DevisOdataDTOProfile()
        {
            CreateMap<Devis, DevisOdataDTO>();
        }
    }
}
