/*
 * Declares plain AutoMapper maps in both directions between PatrimoineAdresse and its OData DTO,
 * relying only on matching member names.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    public class PatrimoineAdresseOdataProfile : Profile
    {
        public PatrimoineAdresseOdataProfile()
        {
            // ADRESSE
            CreateMap<PatrimoineAdresse, PatrimoineAdresseOdataDTO>();

            CreateMap<PatrimoineAdresseOdataDTO, PatrimoineAdresse>();
        }
    }
}
