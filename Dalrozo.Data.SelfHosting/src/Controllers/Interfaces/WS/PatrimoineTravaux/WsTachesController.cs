/*
 * Exposes tasks over HTTP as read-only endpoints that return the task service's Tache objects
 * without any DTO conversion. The list, lookup and search actions each forward to one service
 * method, so filtering, loading depth and result shape are all decided by the service. No creation
 * action is declared even though the POST attribute alias is imported.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.SelfHosting.Filters;
using System;
using System.Linq;
using System.Web.Http;
using HttpPostAttribute = System.Web.Http.HttpPostAttribute;
using Dalrozo.Data.Services.Interventions;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineTravaux
{
    /// <summary>
    /// Gestion des tâches
    /// </summary>
    [License("PatrimoineTravaux")]
    [IgnoreNullValuesFilter]
    public class WsTachesController : DalrozoEntityController<ITachesService, Tache>
    {
        /// <summary>
        /// The base constructor keeps the context and the task service, and this controller adds no
        /// fields of its own.
        /// </summary>
        public WsTachesController(IContext context, ITachesService service) : base(context, service)
        {
        }

        /// <summary>
        /// Unlike the other actions, this one carries no documentation comment, yet it is the route
        /// answered under the "Default" action name.
        /// </summary>
        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<Tache> Get()
        {
            // Returns the service's light list query as is. Any later narrowing by callers applies
            // to that query.
            return Service.GetTachesLightList();
        }

        /// <summary>
        /// Récupérer une tâche par son id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public Tache GetById([FromUri]int Id)
        {
            // The result is whatever the service lookup returns, with no null check or error
            // response added here.
            return Service.GetTacheById(Id);
        }

        /// <summary>
        /// Rechercher une tâche avec les critères
        /// </summary>
        /// <param name="NumeroTache"></param>
        /// <param name="DateDebut"></param>
        /// <param name="DateFin"></param>
        /// <param name="CodeEtatTravaux"></param>
        /// <param name="TypeTacheId"></param>
        /// <param name="TypeActiviteId"></param>
        /// <param name="NatureActiviteId"></param>
        /// <param name="TiersExecutantId"></param>
        /// <param name="PatrimoineId"></param>
        /// <param name="NaturePatrimoineId"></param>
        /// <param name="NumeroPatrimoine1"></param>
        /// <param name="NumeroPatrimoine2"></param>
        /// <param name="CodeSIGPatrimoine"></param>
        /// <param name="LibelleCompletPatrimoine"></param>
        /// <param name="QuartierId"></param>
        /// <param name="SecteurId"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetByCriteres"), License("Obtenir")]
        public IQueryable<Tache> GetByCriteres([FromUri]string NumeroTache = null, [FromUri]DateTime? DateDebut = null, [FromUri]DateTime? DateFin = null,
            [FromUri]int? CodeEtatTravaux = null, [FromUri]int? TypeTacheId = null, [FromUri]int? TypeActiviteId = null, [FromUri]int? NatureActiviteId = null,
            [FromUri]int? TiersExecutantId = null, [FromUri]int? PatrimoineId = null, [FromUri]int? NaturePatrimoineId = null, [FromUri]string NumeroPatrimoine1 = null,
            [FromUri]string NumeroPatrimoine2 = null, [FromUri]string CodeSIGPatrimoine = null, [FromUri]string LibelleCompletPatrimoine = null, [FromUri]int? QuartierId = null,
            [FromUri]int? SecteurId = null)
        {
            // All sixteen filters default to null when absent and are passed positionally. Several
            // neighbours share the type int? or string, so reordering them would compile but
            // filter the wrong field.
            return Service.GetByCriteres(NumeroTache, DateDebut, DateFin, CodeEtatTravaux, TypeTacheId, TypeActiviteId, NatureActiviteId,
                TiersExecutantId, PatrimoineId, NaturePatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2, CodeSIGPatrimoine, LibelleCompletPatrimoine,
                QuartierId, SecteurId);
        }
    }
}
