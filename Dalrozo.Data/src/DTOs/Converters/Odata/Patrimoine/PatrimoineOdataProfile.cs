/*
 * Defines two-way AutoMapper maps between the Patrimoine model and PatrimoineOdataDTO, the root
 * that the equipment and Voirie maps chain to.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    public class PatrimoineOdataProfile : AutoMapper.Profile
    {
        public PatrimoineOdataProfile()
        {

            CreateMap<Models.Patrimoine.Patrimoine, PatrimoineOdataDTO>()
                .IncludeAllDerived();

            // This map has no IncludeAllDerived, so derived reverse maps inherit it only by
            // calling IncludeBase.
            CreateMap<PatrimoineOdataDTO, Models.Patrimoine.Patrimoine>();
        }
    }
}
