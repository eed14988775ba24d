/*
 * Registers AutoMapper maps from invoices and invoice lines to their OData DTOs, overriding one
 * member in each that name matching alone would not fill.
 */
using Dalrozo.Data.DTOs.Achats;
using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Achats
{
    public class FactureOdataDTOProfile : Profile
    {
        public FactureOdataDTOProfile()
        {
            CreateMap<Facture, FactureOdataDTO>()
                .ForMember(dest => dest.EtatComptable, opt => opt.MapFrom(src => (EtatComptableDalrozo)src.EtatComptable));
            CreateMap<FactureLigne, FactureLigneOdataDTO>()
                .ForMember(dest => dest.IdFact, opt => opt.MapFrom(src => src.FactureID));
        }
    }
}
