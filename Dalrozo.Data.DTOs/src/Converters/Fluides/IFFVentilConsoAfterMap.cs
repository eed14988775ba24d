/*
 * Declares an AutoMapper mapping action from FFVentilConsoMobile to FFVentilConso. Its Process
 * method receives both objects.
 */
using AutoMapper;
using Dalrozo.Data.DTOs.Fluides;
using Dalrozo.Data.Models.Fluides;

namespace Dalrozo.Data.DTOs.Converters.Fluides
{
    public interface IFFVentilConsoAfterMap : IMappingAction<FFVentilConsoMobile, FFVentilConso>
    {
    }
}
