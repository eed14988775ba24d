using Dalrozo.Data.DTOs.ParcAuto;
using Dalrozo.Data.Models.ParcAuto;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Converters.ParcAuto
{
	public class VehiculeMobileProfile : Profile
	{
		public VehiculeMobileProfile()
		{
			// Reuses the base Patrimoine to PatrimoineMobile member configuration so shared fields
			// need not be repeated.
			CreateMap<Vehicule, VehiculeMobile>()
				.IncludeBase<Models.Patrimoine.Patrimoine, DTOs.Patrimoine.PatrimoineMobile>();

			// These ignores keep the mapping configuration valid; the collections and navigations
			// are filled elsewhere or not carried by the mobile object.
			CreateMap<VehiculeMobile, Vehicule>()
				.ForMember(dest => dest.Caracteristiques, opt => opt.Ignore()) // pas m2m, voir après map
				.ForMember(dest => dest.Affectations, opt => opt.Ignore()) // pas m2m, voir après map
				.ForMember(dest => dest.CurrentDate, opt => opt.Ignore()) // pas mappé dans m2m
				.ForMember(dest => dest.NaturePatrimoine, opt => opt.Ignore()) // pas m2m
				.ForMember(dest => dest.BonsRoleTiers, opt => opt.Ignore()); // pas m2m, relation depuis Role
		}
	}
}
