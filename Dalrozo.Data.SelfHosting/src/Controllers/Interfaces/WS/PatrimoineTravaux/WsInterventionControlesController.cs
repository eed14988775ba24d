/*
 * Serves InterventionControle entities through three read-only GET actions that hand each request
 * to IInterventionControleService and return its result as is.
 * WsInterventionControlesSimpleController makes the same service calls but projects the results to
 * a lighter type.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Converters;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.SelfHosting;
using Dalrozo.Data.SelfHosting.Controllers;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineTravaux
{
	[License("PatrimoineTravaux", false)]
	[IgnoreNullValuesFilter]
	public class WsInterventionControlesController : DalrozoEntityController<IInterventionControleService, InterventionControle>
	{
        public WsInterventionControlesController(IContext context, IInterventionControleService service)
			: base(context, service)
        {
		}

        [HttpGet]
        [ActionName("Default")]
        [License("Obtenir", false)]
        public override IQueryable<InterventionControle> Get()
        {
            return this.Service.GetInterventionControleLightList();
        }

        [HttpGet]
        [ActionName("GetById")]
        [License("Obtenir", false)]
        public InterventionControle GetById([FromUri] int Id)
        {
            // No null check follows the service call, so the response for an Id the service cannot
            // find is whatever that call returns.
            return this.Service.GetInterventionControleLightById(Id);
        }

        [HttpGet]
        [ActionName("GetByCriteres")]
        [License("Obtenir", false)]
        public IQueryable<InterventionControle> GetByCriteres(
            [FromUri] int? InterventionPatrimoineId = null,
            [FromUri] int? InterventionId = null,
            [FromUri] int? TacheId = null,
            [FromUri] int? PatrimoineId = null,
            [FromUri] int? ModeleControleId = null)
        {
            // Each of the five filters is optional; an unset one is bound as null and passed in
            // this position, so the argument order must match the service method.
            return this.Service.GetByCriteres(InterventionPatrimoineId, InterventionId, TacheId, PatrimoineId, ModeleControleId);
        }
    }
}
