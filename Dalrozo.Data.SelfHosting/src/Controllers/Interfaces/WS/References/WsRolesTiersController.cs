/*
 * Serves RoleTiersWS records over HTTP GET by passing each request to the IRolesTiersWSService
 * held by the base controller. Every action carries the same License marker on top of the
 * class-level one.
 */
using System.Linq;
using System.Web.Http;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Interfaces.WS.References;

using Dalrozo.Data.SelfHosting.Filters;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    [License("References")]
    [IgnoreNullValuesFilter]
    public class WsRolesTiersController : DalrozoEntityController<IRolesTiersWSService, RoleTiersWS>
    {
        public WsRolesTiersController(IContext context, IRolesTiersWSService service) : base(context, service) { }

        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<RoleTiersWS> Get() => Service.Queries();

        /// <summary>
        /// Returns one entity from the service rather than a query, unlike the other two actions.
        /// </summary>
        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public RoleTiersWS GetById([FromUri] int Id) => Service.GetById(Id);

        /// <summary>
        /// All four criteria are optional query-string values and are forwarded unchanged, so
        /// omitted ones arrive at the service as null.
        /// </summary>
        [HttpGet, ActionName("GetByCriteres"), License("Obtenir")]
        public IQueryable<RoleTiersWS> GetByCriteres([FromUri] int? CategorieId = null, [FromUri] int? TypeTiersId = null, [FromUri] int? TypePatrimoineId = null, [FromUri] string Libelle = null)
            => Service.GetByCriteres(CategorieId, TypeTiersId, TypePatrimoineId, Libelle);
    }
}
