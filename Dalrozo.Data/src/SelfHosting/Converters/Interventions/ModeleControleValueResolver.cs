/*
 * Maps the control model reached through the intervention control's linked control to its mobile
 * DTO, using AutoMapper's static Mapper, so that static configuration must be initialized first.
 */
using AutoMapper;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
namespace Dalrozo.Data.SelfHosting.Converters.Interventions
{
    public class ModeleControleValueResolver : IModeleControleValueResolver
    {
        public ModeleControleMobile Resolve(InterventionControle source, InterventionControleMobile destination, ModeleControleMobile destMember, ResolutionContext context)
        {
            return Mapper.Map<ModeleControleMobile>(source.Controle.ModeleControle);
        }
    }
}
