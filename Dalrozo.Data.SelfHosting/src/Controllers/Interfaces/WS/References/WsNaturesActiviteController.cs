/*
 * Serves NatureActivite reference records as NatureActiviteDTO through three GET actions backed by
 * INaturesActiviteService. Unlike the intervention controllers it uses the service's generic
 * Queries and GetById, and its criteria action filters by parent, number and full label.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Converters;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services.References;
using Dalrozo.Data.SelfHosting;
using Dalrozo.Data.SelfHosting.Controllers;
using Dalrozo.Data.SelfHosting.Filters;
using AutoMapper;
using System.Linq;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
	[License("References", false)]
	[IgnoreNullValuesFilter]
	public class WsNaturesActiviteController : DalrozoDTOController<INaturesActiviteService, NatureActivite, NatureActiviteDTO>
	{
        public WsNaturesActiviteController(IContext context, INaturesActiviteService service)
			: base(context, service)
        {
		}

        [HttpGet]
        [ActionName("Default")]
        [License("Obtenir", false)]
        public override IQueryable<NatureActiviteDTO> Get()
        {
            // The whole Queries result is projected, with no light variant and no filtering.
            return this.Project(this.Service.Queries());
        }

        [HttpGet]
        [ActionName("GetById")]
        [License("Obtenir", false)]
        public NatureActiviteDTO GetById([FromUri] int id)
        {
            // The entity from GetById is converted with the static AutoMapper Mapper, so a
            // NatureActivite to NatureActiviteDTO map must be configured.
            return Mapper.Map<NatureActiviteDTO>(this.Service.GetById(id));
        }

        [HttpGet]
        [ActionName("GetByCriteres")]
        [License("Obtenir", false)]
        public IQueryable<NatureActiviteDTO> GetByCriteres(
            [FromUri] int? NatureDActivitePereId = null,
			[FromUri] string Numero = null,
            [FromUri] string LibelleComplet = null)
        {
            // The three criteria are optional and applied by the service before projection, so
            // filtering happens on the entity query.
            return this.Project(this.Service.GetByCriteres(NatureDActivitePereId, Numero, LibelleComplet));
        }
    }
}
