/*
 * Exposes the InterventionPatrimoine read actions of WsInterventionPatrimoinesController,
 * converted to InterventionPatrimoineSimple. The list and criteria queries are passed through the
 * inherited Project method, and the single item is converted with AutoMapper's static Mapper.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Converters;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.SelfHosting;
using Dalrozo.Data.SelfHosting.Controllers;
using Dalrozo.Data.SelfHosting.Filters;
using AutoMapper;
using System.Linq;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineTravaux
{
	[License("PatrimoineTravaux", false)]
	[IgnoreNullValuesFilter]
	public class WsInterventionPatrimoinesSimpleController : DalrozoDTOController<IInterventionPatrimoineService, InterventionPatrimoine, InterventionPatrimoineSimple>
	{
        public WsInterventionPatrimoinesSimpleController(IContext context, IInterventionPatrimoineService service)
			: base(context, service)
        {
		}

        [HttpGet]
        [ActionName("Default")]
        [License("Obtenir", false)]
        public override IQueryable<InterventionPatrimoineSimple> Get()
        {
            // Project converts the light entity query into a query of the simple type required by
            // this override.
            return this.Project(this.Service.GetInterventionPatrimoinesLightList());
        }

        [HttpGet]
        [ActionName("GetById")]
        [License("Obtenir", false)]
        public InterventionPatrimoineSimple GetById([FromUri] int Id)
        {
            // Mapper.Map needs an InterventionPatrimoine to InterventionPatrimoineSimple map
            // configured beforehand, otherwise AutoMapper throws here.
            return Mapper.Map<InterventionPatrimoineSimple>(this.Service.GetInterventionPatrimoineLightById(Id));
        }

        [HttpGet]
        [ActionName("GetByCriteres")]
        [License("Obtenir", false)]
        public IQueryable<InterventionPatrimoineSimple> GetByCriteres(
            [FromUri] int? PatrimoineId = null,
            [FromUri] int? InterventionId = null,
            [FromUri] int? TacheId = null)
        {
            // Filtering by the three optional ids is done by the service on entities, and the
            // filtered query is then projected.
            return this.Project(this.Service.GetByCriteres(PatrimoineId, InterventionId, TacheId));
        }
    }
}
