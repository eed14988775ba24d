/*
 * Serves TypePatrimoineWS records over HTTP GET through ITypesPatrimoineWSService, which the
 * constructor passes to the base controller along with the context. The three actions differ only
 * in which service call they forward to.
 */
using System.Linq;
using System.Web.Http;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Interfaces.WS.References;

using Dalrozo.Data.SelfHosting.Filters;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    [License("References")]
    [IgnoreNullValuesFilter]
    public class WsTypesPatrimoneController : DalrozoEntityController<ITypesPatrimoineWSService, TypePatrimoineWS>
    {
        public WsTypesPatrimoneController(IContext context, ITypesPatrimoineWSService service) : base(context, service) { }

        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<TypePatrimoineWS> Get() => Service.Queries();

        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public TypePatrimoineWS GetById([FromUri] int Id) => Service.GetById(Id);

        /// <summary>
        /// An omitted Libelle arrives at the service as null, and the service decides what that
        /// returns.
        /// </summary>
        [HttpGet, ActionName("GetByLibelle"), License("Obtenir")]
        public IQueryable<TypePatrimoineWS> GetByLibelle([FromUri] string Libelle = null)
            => Service.GetByLibelle(Libelle);
    }
}
