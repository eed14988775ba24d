/*
 * Serves TypeValeurCaracteristiqueWS records over HTTP GET. Every action is a one-line forward to
 * ITypesValeurCaracteristiqueWSService, and both the class and its actions carry License
 * attributes alongside the class-level null-value filter.
 */
using System.Linq;
using System.Web.Http;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Interfaces.WS.References;

using Dalrozo.Data.SelfHosting.Filters;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.References
{
    [License("References")]
    [IgnoreNullValuesFilter]
    public class WsTypesValeurCaracteristiqueController : DalrozoEntityController<ITypesValeurCaracteristiqueWSService, TypeValeurCaracteristiqueWS>
    {
        public WsTypesValeurCaracteristiqueController(IContext context, ITypesValeurCaracteristiqueWSService service) : base(context, service) { }

        /// <summary>
        /// Returns the service query unexecuted, so it runs only when the result is enumerated.
        /// </summary>
        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<TypeValeurCaracteristiqueWS> Get() => Service.Queries();

        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public TypeValeurCaracteristiqueWS GetById([FromUri] int Id) => Service.GetById(Id);

        /// <summary>
        /// Libelle is optional; null is passed through when it is absent.
        /// </summary>
        [HttpGet, ActionName("GetByLibelle"), License("Obtenir")]
        public IQueryable<TypeValeurCaracteristiqueWS> GetByLibelle([FromUri] string Libelle = null)
            => Service.GetByLibelle(Libelle);
    }
}
