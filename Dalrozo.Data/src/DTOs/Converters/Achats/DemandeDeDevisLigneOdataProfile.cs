/*
 * Registers an AutoMapper map from DemandeDeDevisLigne entities to their OData DTO, matching
 * members by name only.
 */
using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.Models.Achats;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Achats
{
    public class DemandeDeDevisLigneOdataProfile : Profile
    {
        public DemandeDeDevisLigneOdataProfile()
        {
            CreateMap<DemandeDeDevisLigne, DemandeDeDevisLigneOdataDTO>();
        }
    }
}
