/*
 * Serves TypeAdresse records over HTTP GET, each action handing its query-string values to the
 * ITypeAdresseService given to the base controller. Lists are returned as IQueryable, so they are
 * evaluated only when enumerated.
 */
using System.Linq;
using System.Web.Http;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.References;

using Dalrozo.Data.SelfHosting.Filters;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    [License("References")]
    [IgnoreNullValuesFilter]
    public class WsTypesAdresseController : DalrozoEntityController<ITypeAdresseService, TypeAdresse>
    {
        public WsTypesAdresseController(IContext context, ITypeAdresseService service) : base(context, service) { }

        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<TypeAdresse> Get() => Service.Queries();

        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public TypeAdresse GetById([FromUri] int Id) => Service.GetById(Id);

        /// <summary>
        /// Both criteria are optional and forwarded as they are; omitted ones reach GetByCriteres
        /// as null.
        /// </summary>
        [HttpGet, ActionName("GetByCriteres"), License("Obtenir")]
        public IQueryable<TypeAdresse> GetByCriteres([FromUri] int? TypePatrimoineId = null, [FromUri] string Libelle = null)
            => Service.GetByCriteres(TypePatrimoineId, Libelle);
    }
}
