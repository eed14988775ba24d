using AutoMapper;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.SelfHosting.Converters.Interventions
{
    /// <summary>
    /// Gives the control model of a control for the mobile.
    /// </summary>
    public interface IModeleControleValueResolver : IValueResolver<InterventionControle, InterventionControleMobile, ModeleControleMobile>
    {
    }
}
