/*
 * Sets up AutoMapper maps between Controle and ControleMobile in both directions. Going to mobile,
 * both periodicities are turned into strings with ToString. Coming back, those two members are
 * ignored, so the strings are never parsed.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;


namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
	public class ControleMobileProfile : Profile
    {
		public ControleMobileProfile()
        {
			// TO mobile
			CreateMap<Controle, ControleMobile>()
				.ForMember(d => d.Periodicite1, cfg => cfg.MapFrom(s => s.Periodicite1.ToString()))
				.ForMember(d => d.Periodicite2, cfg => cfg.MapFrom(s => s.Periodicite2.ToString()));


			// FROM mobile
			CreateMap<ControleMobile, Controle>()
				.ForMember(d => d.Periodicite1, o => o.Ignore())
				.ForMember(d => d.Periodicite2, o => o.Ignore());
		}
	}
}
