using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.DTOs.Converters.Odata.Patrimoine
{
    /// <summary>
    /// IncludeAllDerived passes this base configuration down to every derived version-2 mapping.
    /// </summary>
    public class PatrimoineOdataProfile2 : AutoMapper.Profile
    {
        public PatrimoineOdataProfile2()
        {

            CreateMap<Models.Patrimoine.Patrimoine, PatrimoineOdata2DTO>()
                .IncludeAllDerived();

            // The reverse map has no IncludeAllDerived; derived reverse maps opt in themselves
            // through IncludeBase. The nature is given by its id (NaturePatrimoine.Id), never
            // created again from the DTO.
            CreateMap<PatrimoineOdata2DTO, Models.Patrimoine.Patrimoine>()
                .ForMember(d => d.NaturePatrimoine, o => o.Ignore());
        }
    }
}
