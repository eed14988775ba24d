/*
 * Mobile API for OrdreDeReparation mapped to OrdreDeReparationMobile, limited to the service's
 * GetOrdresDeReparationNonTermines query; creation and update are enabled, and deletion keeps the
 * base's false.
 */
using System;
using System.Linq;
using System.Web.Http;
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.ParcAuto;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.ParcAuto;

namespace Dalrozo.Data.SelfHosting.Controllers.ParcAuto
{
	[IgnoreNullValuesFilter]
	public class OrdresDeReparationMobileController : DalrozoDTOController<IOrdresDeReparationService, OrdreDeReparation, OrdreDeReparationMobile>
	{
		public OrdresDeReparationMobileController(IContext context, IOrdresDeReparationService ordresDeReparationService) : base(context, ordresDeReparationService)
		{}

		protected override bool CanPost => true;
		protected override bool CanPut => true;

		protected override IQueryable<OrdreDeReparation> Queries(DateTime? upsizeTs)
			=> Service.GetOrdresDeReparationNonTermines(upsizeTs);

		/// <summary>
		/// Counts inside the service instead of through the base GetCount, which maps every row in
		/// memory before counting.
		/// </summary>
		public override int GetCount(DateTime? upsizeTs = null)
			=> Service.GetOrdresDeReparationNonTerminesCount(upsizeTs);
	}
}
