/*
 * Offers the same three read actions as WsInterventionControlesController but returns
 * InterventionControleSimple instead of the entity. Query results go through the inherited Project
 * method, while the single-item action converts one entity with AutoMapper's static Mapper.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Converters;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Interventions;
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
	public class WsInterventionControlesSimpleController : DalrozoDTOController<IInterventionControleService, InterventionControle, InterventionControleSimple>
	{
        public WsInterventionControlesSimpleController(IContext context, IInterventionControleService service)
			: base(context, service)
        {
		}

        [HttpGet]
        [ActionName("Default")]
        [License("Obtenir", false)]
        public override IQueryable<InterventionControleSimple> Get()
        {
            // Project turns the light entity query into a query of InterventionControleSimple,
            // matching the return type of the overridden Default action.
            return this.Project(this.Service.GetInterventionControleLightList());
        }

        [HttpGet]
        [ActionName("GetById")]
        [License("Obtenir", false)]
        public InterventionControleSimple GetById([FromUri] int Id)
        {
            // Mapper.Map needs an InterventionControle to InterventionControleSimple map
            // configured before this runs; without one AutoMapper throws here.
            return Mapper.Map<InterventionControleSimple>(this.Service.GetInterventionControleLightById(Id));
        }

        [HttpGet]
        [ActionName("GetByCriteres")]
        [License("Obtenir", false)]
        public IQueryable<InterventionControleSimple> GetByCriteres(
            [FromUri] int? InterventionPatrimoineId = null,
            [FromUri] int? InterventionId = null,
            [FromUri] int? TacheId = null,
            [FromUri] int? PatrimoineId = null,
            [FromUri] int? ModeleControleId = null)
        {
            // The service filters the entity query first, and only the filtered query is projected
            // to the simple type.
            return this.Project(this.Service.GetByCriteres(InterventionPatrimoineId, InterventionId, TacheId, PatrimoineId, ModeleControleId));
        }
    }
}
