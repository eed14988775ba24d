/*
 * Registers an AutoMapper map from LivraisonLigne entities to their simple OData DTO, copying
 * members matched by name.
 */
using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Achats
{
    public class LivraisonLigneSimpleOdataDTOProfile : Profile
    {
        public LivraisonLigneSimpleOdataDTOProfile()
        {
            CreateMap<LivraisonLigne, LivraisonLigneSimpleOdataDTO>();
        }
    }
}
