/*
 * Serves TypeTiersWS records over HTTP GET by forwarding each action to ITypesTiersWSService.
 * Default returns the whole query, GetById one record, and GetByLibelle a query the service builds
 * from Libelle.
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
    public class WsTypesTiersController : DalrozoEntityController<ITypesTiersWSService, TypeTiersWS>
    {
        public WsTypesTiersController(IContext context, ITypesTiersWSService service) : base(context, service) { }

        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<TypeTiersWS> Get() => Service.Queries();

        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public TypeTiersWS GetById([FromUri] int Id) => Service.GetById(Id);

        /// <summary>
        /// Libelle defaults to null when it is missing from the query string.
        /// </summary>
        [HttpGet, ActionName("GetByLibelle"), License("Obtenir")]
        public IQueryable<TypeTiersWS> GetByLibelle([FromUri] string Libelle = null)
            => Service.GetByLibelle(Libelle);
    }
}
