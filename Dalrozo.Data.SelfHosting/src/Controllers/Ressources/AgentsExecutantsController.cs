/*
 * Entity controller for Agent that narrows reads and counts to the service's GetAgentsExecutants
 * queries.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Web.Http;
using System.Web.Http.Description;
using AutoMapper;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Ressources;

namespace Dalrozo.Data.SelfHosting.Controllers.Ressources
{
	[IgnoreNullValuesFilter]
	public class AgentsExecutantsController : DalrozoEntityController<IAgentsService, Agent>
	{
		public AgentsExecutantsController(IContext context, IAgentsService agentsService) : base (context, agentsService)
		{}

		/// <summary>
		/// The Default Get() calls this virtual overload, so Default and Identifiers also return
		/// only what GetAgentsExecutants gives.
		/// </summary>
		[HttpGet]
		[ActionName("UpsizeTs")]
		public override IQueryable<Agent> Get(DateTime? upsizeTs = null)
			=> Service.GetAgentsExecutants(upsizeTs);

		public override int GetCount(DateTime? upsizeTs)
			=> Service.GetAgentsExecutantsCount(upsizeTs);
	}
}
