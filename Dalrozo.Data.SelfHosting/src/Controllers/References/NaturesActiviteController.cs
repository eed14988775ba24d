/*
 * Entity controller for NatureActivite through INaturesActiviteService, with only the base's read
 * actions and false write flags.
 */
using System.Web.Http;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services.References;

namespace Dalrozo.Data.SelfHosting.Controllers.References
{
	public class NaturesActiviteController : DalrozoEntityController<INaturesActiviteService, NatureActivite>
	{
		public NaturesActiviteController(IContext context, INaturesActiviteService naturesActiviteService) : base (context, naturesActiviteService)
		{ }
	}
}
