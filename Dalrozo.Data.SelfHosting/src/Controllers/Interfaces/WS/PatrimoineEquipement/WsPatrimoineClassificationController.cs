using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Patrimoine;
using System.Linq;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineEquipement
{
    /// <summary>
    /// Gestion des classifications des patrimoines
    /// </summary>
    [License("PatrimoineEquipements")]
    [IgnoreNullValuesFilter]
    public class WsPatrimoineClassificationController : DalrozoEntityController<IPatrimoineClassificationService, PatrimoineClassification>
    {
        /// <summary>
        /// Read-only endpoints for asset classifications, licensed under PatrimoineEquipements.
        /// </summary>
        public WsPatrimoineClassificationController(IContext context, IPatrimoineClassificationService service) : base(context, service)
        {
        }

        /// <summary>
        /// Récupérer la liste des classifications des patrimoines
        /// </summary>
        /// <returns></returns>
        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<PatrimoineClassification> Get()
        {
            // Returns the service's base query unfiltered; callers narrow it with query options or
            // with GetByCriteres.
            return Service.Queries();
        }

        /// <summary>
        /// Récupérer une classification de patrimoine par son id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public PatrimoineClassification GetById([FromUri]int Id)
        {
            // The service result is returned without any null check or not-found mapping.
            return Service.GetById(Id);
        }

        /// <summary>
        /// Rechercher des classifications de patrimoines par leurs critères
        /// </summary>
        /// <param name="PatrimoineId"></param>
        /// <param name="NumeroPatrimoine1"></param>
        /// <param name="NumeroPatrimoine2"></param>
        /// <param name="CodeSIG"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetByCriteres"), License("Obtenir")]
        public IQueryable<PatrimoineClassification> GetByCriteres([FromUri]int? PatrimoineId = null, [FromUri]string NumeroPatrimoine1 = null,
            [FromUri]string NumeroPatrimoine2 = null, [FromUri]string CodeSIG = null)
        {
            // Criteria are forwarded unchanged in the service's positional order. The two string
            // numbers and the SIG code share a type, so a swap would still compile.
            return Service.GetByCriteres(PatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2, CodeSIG);
        }
    }
}
