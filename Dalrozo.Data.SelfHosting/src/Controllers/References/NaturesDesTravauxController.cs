/*
 * Entity controller for NatureDesTravaux with the base's read actions and false write flags. It
 * carries IgnoreNullValuesFilter, while DalrozoApiController carries IncludeNullValuesFilter.
 */
using System.Linq.Expressions;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using AutoMapper;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.References;

namespace Dalrozo.Data.SelfHosting.Controllers.References
{
	[IgnoreNullValuesFilter]
	public class NaturesDesTravauxController : DalrozoEntityController<INaturesDesTravauxService, NatureDesTravaux>
	{
		public NaturesDesTravauxController(IContext context, INaturesDesTravauxService naturesDesTravauxService) : base (context, naturesDesTravauxService)
		{}
	}
}
