/*
 * Defines AutoMapper maps between TacheVoirie and TacheVoirieMobile. The outgoing map inherits the
 * member rules of the Tache to TacheMobile map. The incoming map copies only plain task fields and
 * leaves related collections and references alone.
 */
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.DTOs.Voirie;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Voirie;
using AutoMapper;


namespace Dalrozo.Data.DTOs.Converters.Voirie
{
	public class TacheVoirieMobileProfile : Profile
	{
		public TacheVoirieMobileProfile()
		{
			// IncludeBase needs a Tache to TacheMobile map in the same configuration, otherwise
			// configuration validation fails.
			CreateMap<TacheVoirie, TacheVoirieMobile>()
				.IncludeBase<Tache, TacheMobile>();

			// Service, activity, equipment, hours, supplies and attachments are ignored, so a task
			// mapped from mobile keeps these members unset.
			CreateMap<TacheVoirieMobile, TacheVoirie>()
				.ForMember(dest => dest.ServiceExecutant, opt => { opt.Ignore(); })
				.ForMember(dest => dest.NatureActivite, opt => { opt.Ignore(); })
				.ForMember(dest => dest.TypeActivite, opt => { opt.Ignore(); })
				.ForMember(dest => dest.Equipements, opt => { opt.Ignore(); })
				.ForMember(dest => dest.HeuresAgent, opt => { opt.Ignore(); })
				.ForMember(dest => dest.HeuresVehicule, opt => { opt.Ignore(); })
				.ForMember(dest => dest.DiversFournitures, opt => { opt.Ignore(); })
				.ForMember(dest => dest.PiecesJointes, opt => { opt.Ignore(); });
		}
	}
}
