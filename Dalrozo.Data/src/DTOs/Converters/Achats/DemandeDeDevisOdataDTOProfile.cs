/*
 * Registers an AutoMapper map that turns DemandeDeDevis entities into their OData DTO by
 * name-based member matching.
 */
using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Achats
{
    public class DemandeDeDevisOdataDTOProfile : Profile
    {
        public DemandeDeDevisOdataDTOProfile()
        {
            CreateMap<DemandeDeDevis, DemandeDeDevisOdataDTO>();
        }
    }
}
