/*
 * Serves work orders (BonDeTravaux) through three read-only GET actions, each handing its
 * parameters straight to IBonsDeTravauxService and returning the entities unconverted. The list
 * and criteria actions return IQueryable results, so further composition and execution happen
 * after the action returns.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Converters;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.SelfHosting;
using Dalrozo.Data.SelfHosting.Controllers;
using Dalrozo.Data.SelfHosting.Filters;
using System;
using System.Linq;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineTravaux
{
	[License("PatrimoineTravaux", false)]
	[IgnoreNullValuesFilter]
	public class WsBonsDeTravauxController : DalrozoEntityController<IBonsDeTravauxService, BonDeTravaux>
	{
        public WsBonsDeTravauxController(IContext context, IBonsDeTravauxService service)
			: base(context, service)
        {
		}

        [HttpGet]
        [ActionName("Default")]
        [License("Obtenir", false)]
        public override IQueryable<BonDeTravaux> Get()
        {
            return this.Service.GetBonsDeTravauxLightList();
        }

        [HttpGet]
        [ActionName("GetById")]
        [License("Obtenir", false)]
        public BonDeTravaux GetById([FromUri] int Id)
        {
            // Whatever the service returns for an unknown Id is passed through unchanged; the
            // action adds no not-found handling of its own.
            return this.Service.GetBonDeTravauxLightById(Id);
        }

        [HttpGet]
        [ActionName("GetByCriteres")]
        [License("Obtenir", false)]
        public IQueryable<BonDeTravaux> GetByCriteres(
            [FromUri] int? InterventionId = null,
            [FromUri] int? TypeActiviteId = null,
			[FromUri] string Numero = null,
			[FromUri] DateTime? DateBonDebut = null,
			[FromUri] DateTime? DateBonFin = null,
			[FromUri] int? CodeEtatTravaux = null,
			[FromUri] int? TiersExecutantId = null)
        {
			// All seven criteria are optional; one left out of the query string arrives as null
			// and is forwarded positionally, so the order must match the service signature.
			return this.Service.GetByCriteres(InterventionId, TypeActiviteId, Numero, DateBonDebut, DateBonFin, CodeEtatTravaux, TiersExecutantId);
		}
	}
}
