/*
 * Serves EtatDemandeWS records over HTTP GET, each action delegating to the IEtatDemandeWSService
 * that the constructor hands to the base controller along with the context. The class-level
 * License and filter attributes apply to both actions.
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
    public class WsEtatDemandeController : DalrozoTimeStampedEntityController<IEtatDemandeWSService, EtatDemandeWS>
    {
        public WsEtatDemandeController(IContext context, IEtatDemandeWSService service) : base(context, service) { }

        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<EtatDemandeWS> Get() => Service.Queries();

        /// <summary>
        /// Libelle is optional in the query string; when absent it reaches the service as null, and
        /// the service decides what that returns.
        /// </summary>
        [HttpGet, ActionName("GetByLibelle"), License("Obtenir")]
        public IQueryable<EtatDemandeWS> GetByLibelle([FromUri] string Libelle = null)
            => Service.GetByLibelle(Libelle);
    }
}
