/*
 * Mobile API for TacheVoirie mapped to TacheVoirieMobile, with creation and update enabled and
 * deletion left off. Reads, counts and identifiers come unchanged from DalrozoDTOController, whose
 * Project maps every row in memory.
 */
using AutoMapper;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.DTOs.Voirie;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Voirie;
using Dalrozo.Data.SelfHosting.Controllers.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Services.Voirie;
using Dalrozo.Data.Services.Commun;

namespace Dalrozo.Data.SelfHosting.Controllers.Voirie
{
	[IgnoreNullValuesFilter]
	public class TachesVoirieMobileController : DalrozoDTOController<ITachesVoirieService, TacheVoirie, TacheVoirieMobile>
	{
		public TachesVoirieMobileController(IContext context, ITachesVoirieService tachesService) : base (context, tachesService)
		{}

		protected override bool CanPost => true;
		protected override bool CanPut => true;
	}
}
