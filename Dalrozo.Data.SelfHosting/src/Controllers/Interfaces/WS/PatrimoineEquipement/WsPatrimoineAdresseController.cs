using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Patrimoine;
using System.Linq;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineEquipement
{
    /// <summary>
    /// Gestion des adresses des patrimoines
    /// </summary>
    [License("PatrimoineEquipements")]
    [IgnoreNullValuesFilter]
    public class WsPatrimoineAdresseController : DalrozoEntityController<IPatrimoineAdresseService, PatrimoineAdresse>
    {
        /// <summary>
        /// Read-only endpoints for asset addresses, licensed under PatrimoineEquipements.
        /// </summary>
        public WsPatrimoineAdresseController(IContext context, IPatrimoineAdresseService service) : base(context, service)
        {
        }

        /// <summary>
        /// Récupérer la liste des adresses des patrimoines
        /// </summary>
        /// <returns></returns>
        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<PatrimoineAdresse> Get()
        {
            // Returns the service's base query unfiltered, so any limiting is left to query
            // options applied after this call.
            return Service.Queries();
        }

        /// <summary>
        /// Récupérer une adresse de patrimoine par son id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public PatrimoineAdresse GetById([FromUri]int Id)
        {
            // The service result is returned as is; a missing id produces no not-found status
            // here.
            return Service.GetById(Id);
        }

        /// <summary>
        /// Rechercher des adresses de patrimoines par leurs critères
        /// </summary>
        /// <param name="PatrimoineId"></param>
        /// <param name="NumeroPatrimoine1"></param>
        /// <param name="NumeroPatrimoine2"></param>
        /// <param name="CodeSIG"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetByCriteres"), License("Obtenir")]
        public IQueryable<PatrimoineAdresse> GetByCriteres([FromUri]int? PatrimoineId = null, [FromUri]string NumeroPatrimoine1 = null,
            [FromUri]string NumeroPatrimoine2 = null, [FromUri]string CodeSIG = null)
        {
            // The optional asset id, numbers and SIG code are passed straight through; how nulls
            // are treated is decided by the service.
            return Service.GetByCriteres(PatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2, CodeSIG);
        }
    }
}
