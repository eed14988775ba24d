using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using Dalrozo.Data.Services.Patrimoine;
using System.Linq;
using System.Web.Http;
using Dalrozo.Data.Services.Ressources;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineEquipement
{
    /// <summary>
    /// Gestion des rôles de tiers des patrimoines
    /// </summary>
    [License("PatrimoineEquipements")]
    [IgnoreNullValuesFilter]
    public class WsPatrimoineRolesTiersController : DalrozoEntityController<IBonsRoleTiersService, BonsRoleTiers>
    {
        /// <summary>
        /// Read-only endpoints for third-party roles on assets, licensed under
        /// PatrimoineEquipements. The controller is built on the BonsRoleTiers service and model.
        /// </summary>
        public WsPatrimoineRolesTiersController(IContext context, IBonsRoleTiersService service) : base(context, service)
        {
        }

        /// <summary>
        /// Récupérer la liste des rôles de tiers des patrimoines
        /// </summary>
        /// <returns></returns>
        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<BonsRoleTiers> Get()
        {
            // Returns the service's base query unfiltered, so any limiting is left to query
            // options applied after this call.
            return Service.Queries();
        }

        /// <summary>
        /// Récupérer un rôle de tiers par son id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public BonsRoleTiers GetById([FromUri]int Id)
        {
            // The service result is returned as is, with no not-found handling here.
            return Service.GetById(Id);
        }

        /// <summary>
        /// Rechercher des rôles de tiers des patrimoines par leurs critères
        /// </summary>
        /// <param name="PatrimoineId"></param>
        /// <param name="NumeroPatrimoine1"></param>
        /// <param name="NumeroPatrimoine2"></param>
        /// <param name="CodeSIG"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetByCriteres"), License("Obtenir")]
        public IQueryable<BonsRoleTiers> GetByCriteres([FromUri]int? PatrimoineId = null, [FromUri]string NumeroPatrimoine1 = null,
            [FromUri]string NumeroPatrimoine2 = null, [FromUri]string CodeSIG = null)
        {
            // All four criteria are optional and forwarded unchanged; combining or ignoring them
            // is up to the service.
            return Service.GetByCriteres(PatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2, CodeSIG);
        }
    }
}
