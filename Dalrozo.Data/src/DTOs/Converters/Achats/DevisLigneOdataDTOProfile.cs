/*
 * Registers an AutoMapper map from DevisLigne entities to their OData DTO, copying members matched
 * by name.
 */
using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Achats
{
    public class DevisLigneOdataDTOProfile : Profile
    {
        public DevisLigneOdataDTOProfile()
        {
            CreateMap<DevisLigne, DevisLigneOdataDTO>();
        }
    }
}
