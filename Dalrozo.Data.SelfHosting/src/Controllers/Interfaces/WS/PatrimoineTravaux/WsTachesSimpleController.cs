/*
 * Serves reduced, read-only views of tasks as TacheSimple objects. The list and search actions get
 * a query from the task service and run it through the base class's Project to return a query of
 * the DTO type. GetById instead loads one object and converts it with AutoMapper's static Mapper.
 * The controller declares no creation action and keeps no state of its own.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.SelfHosting.Filters;
using AutoMapper;
using System;
using System.Linq;
using System.Web.Http;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.DTOs.Interventions;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineTravaux
{
    /// <summary>
    /// Gestion des tâches
    /// </summary>
    [License("PatrimoineTravaux")]
    [IgnoreNullValuesFilter]
    public class WsTachesSimpleController : DalrozoDTOController<ITachesService, Tache, TacheSimple>
    {
        /// <summary>
        /// Only the task service is injected, and no fields are added beyond those of the base
        /// class.
        /// </summary>
        public WsTachesSimpleController(IContext context, ITachesService service) : base(context, service)
        {
        }

        /// <summary>
        /// This undocumented action is the one answered under the "Default" action name.
        /// </summary>
        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<TacheSimple> Get()
        {
            // The service's simple list query is passed through Project, so the result is returned
            // as an IQueryable of TacheSimple, not as a loaded list.
            return Project(Service.GetTachesSimpleList());
        }

        /// <summary>
        /// Récupérer une tâche par son id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public TacheSimple GetById([FromUri]int Id)
        {
            // One object is converted with the static Mapper rather than Project, because the
            // service returns a single result here. The mapping to TacheSimple must already be
            // configured before the call.
            return Mapper.Map<TacheSimple>(Service.GetTacheSimpleById(Id));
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
        public IQueryable<TacheSimple> GetByCriteres([FromUri]string NumeroTache = null, [FromUri]DateTime? DateDebut = null, [FromUri]DateTime? DateFin = null,
            [FromUri]int? CodeEtatTravaux = null, [FromUri]int? TypeTacheId = null, [FromUri]int? TypeActiviteId = null, [FromUri]int? NatureActiviteId = null,
            [FromUri]int? TiersExecutantId = null, [FromUri]int? PatrimoineId = null, [FromUri]int? NaturePatrimoineId = null, [FromUri]string NumeroPatrimoine1 = null,
            [FromUri]string NumeroPatrimoine2 = null, [FromUri]string CodeSIGPatrimoine = null, [FromUri]string LibelleCompletPatrimoine = null, [FromUri]int? QuartierId = null,
            [FromUri]int? SecteurId = null)
        {
            // Takes the same sixteen filters as the full task search, in the same order. Because
            // several neighbouring parameters share the type int? or string, a swap would still
            // compile but would filter on the wrong field.
            return Project(Service.GetTachesSimpleByCriteres(NumeroTache, DateDebut, DateFin, CodeEtatTravaux, TypeTacheId, TypeActiviteId, NatureActiviteId,
                TiersExecutantId, PatrimoineId, NaturePatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2, CodeSIGPatrimoine, LibelleCompletPatrimoine,
                QuartierId, SecteurId));
        }
    }
}
