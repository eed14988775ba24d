/*
 * Serves InterventionPatrimoine entities through three read-only GET actions, each passing its
 * parameters to IInterventionPatrimoineService and returning the service result unchanged.
 * WsInterventionPatrimoinesSimpleController wraps the same calls with a projection to
 * InterventionPatrimoineSimple.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Converters;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.SelfHosting;
using Dalrozo.Data.SelfHosting.Controllers;
using Dalrozo.Data.SelfHosting.Filters;
using System.Linq;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineTravaux
{
	[License("PatrimoineTravaux", false)]
	[IgnoreNullValuesFilter]
	public class WsInterventionPatrimoinesController : DalrozoEntityController<IInterventionPatrimoineService, InterventionPatrimoine>
	{
        public WsInterventionPatrimoinesController(IContext context, IInterventionPatrimoineService service)
			: base(context, service)
        {
		}

        [HttpGet]
        [ActionName("Default")]
        [License("Obtenir", false)]
        public override IQueryable<InterventionPatrimoine> Get()
        {
            // The list comes from the light variant of the service query, the same source the
            // Simple controller projects.
            return this.Service.GetInterventionPatrimoinesLightList();
        }

        [HttpGet]
        [ActionName("GetById")]
        [License("Obtenir", false)]
        public InterventionPatrimoine GetById([FromUri] int Id)
        {
            return this.Service.GetInterventionPatrimoineLightById(Id);
        }

        [HttpGet]
        [ActionName("GetByCriteres")]
        [License("Obtenir", false)]
        public IQueryable<InterventionPatrimoine> GetByCriteres(
            [FromUri] int? PatrimoineId = null,
            [FromUri] int? InterventionId = null,
            [FromUri] int? TacheId = null)
        {
            // PatrimoineId, InterventionId and TacheId are each optional query-string values; a
            // missing one arrives as null and is forwarded in that position.
            return this.Service.GetByCriteres(PatrimoineId, InterventionId, TacheId);
        }
    }
}
