/*
 * Registers AutoMapper maps between ModeleControle and ModeleControleMobile. The reverse map skips
 * NatureActivite, so mobile data never sets that member.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using AutoMapper;


namespace Dalrozo.Data.DTOs.Converters.Patrimoine
{
	public class ModeleControleMobileProfile : Profile
    {
		public ModeleControleMobileProfile()
        {
			// TO mobile
			CreateMap<ModeleControle, ModeleControleMobile>();

			// FROM mobile
			CreateMap<ModeleControleMobile, ModeleControle>()
				.ForMember(x => x.NatureActivite, opt => { opt.Ignore(); });
		}
	}
}
