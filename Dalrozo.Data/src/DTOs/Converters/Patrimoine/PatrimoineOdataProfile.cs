/*
 * Maps the Patrimoine model to its OData DTO by AutoMapper's name conventions. The global:: prefix
 * is needed because the Patrimoine namespace hides the class name.
 */
using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;


namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
    public class PatrimoineOdataProfile : Profile
    {
        public PatrimoineOdataProfile()
        {
            CreateMap<global::Dalrozo.Data.Models.Patrimoine.Patrimoine, PatrimoineOdataDTO>();
        }
    }
}
