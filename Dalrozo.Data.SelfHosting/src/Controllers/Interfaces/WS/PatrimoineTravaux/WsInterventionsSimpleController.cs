/*
 * Serves reduced, read-only views of interventions as InterventionSimple objects. The list and
 * search actions take a query from the intervention service and pass it through the base class's
 * Project to get a query of the DTO type. GetById loads one object and converts it with
 * AutoMapper's static Mapper. No creation action is declared, and the controller holds no state of
 * its own beyond what the base class keeps.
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
    /// Gestion des interventions
    /// </summary>
    [License("PatrimoineTravaux")]
    [IgnoreNullValuesFilter]
    public class WsInterventionsSimpleController : DalrozoDTOController<IInterventionService, Models.Interventions.Intervention, InterventionSimple>
    {
        /// <summary>
        /// Only the intervention service is injected. Nothing is created here, so no patrimoine
        /// lookup is needed.
        /// </summary>
        public WsInterventionsSimpleController(IContext context, IInterventionService service) : base(context, service)
        {
        }

        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<InterventionSimple> Get()
        {
            // The service's simple list query is handed to Project, so the action returns an
            // IQueryable of the DTO type rather than a loaded list.
            return Project(Service.GetInterventionsSimpleList());
        }

        /// <summary>
        /// Récupérer une intervention par son id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public InterventionSimple GetById([FromUri]int Id)
        {
            // A single object is converted with AutoMapper's static Mapper instead of Project,
            // because the service returns one result rather than a query. The static mapping
            // configuration must already cover this conversion before the action runs.
            return Mapper.Map<InterventionSimple>(Service.GetInterventionSimpleById(Id));
        }

        /// <summary>
        /// Rechercher une intervention par ses critères
        /// </summary>
        /// <param name="NumeroIntervention"></param>
        /// <param name="DateDemandeDebut"></param>
        /// <param name="DateDemandeFin"></param>
        /// <param name="CodeEtatDemande"></param>
        /// <param name="CodeEtatTravaux"></param>
        /// <param name="NatureActiviteId"></param>
        /// <param name="TiersDemandeurId"></param>
        /// <param name="TiersGestionnaireId"></param>
        /// <param name="PatrimoineId"></param>
        /// <param name="TypePatrimoineId"></param>
        /// <param name="NaturePatrimoineId"></param>
        /// <param name="NumeroPatrimoine1"></param>
        /// <param name="NumeroPatrimoine2"></param>
        /// <param name="CodeSIGPatrimoine"></param>
        /// <param name="LibelleCompletPatrimoine"></param>
        /// <param name="QuartierId"></param>
        /// <param name="SecteurId"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetByCriteres"), License("Obtenir")]
        public IQueryable<InterventionSimple> GetByCriteres([FromUri]string NumeroIntervention = null, [FromUri]DateTime? DateDemandeDebut = null,
            [FromUri]DateTime? DateDemandeFin = null, [FromUri]int? CodeEtatDemande = null, [FromUri]int? CodeEtatTravaux = null, [FromUri]int? NatureActiviteId = null,
            [FromUri]int? TiersDemandeurId = null, [FromUri]int? TiersGestionnaireId = null, [FromUri]int? PatrimoineId = null, [FromUri]int? TypePatrimoineId = null,
            [FromUri]int? NaturePatrimoineId = null, [FromUri]string NumeroPatrimoine1 = null, [FromUri]string NumeroPatrimoine2 = null,
            [FromUri]string CodeSIGPatrimoine = null, [FromUri]string LibelleCompletPatrimoine = null, [FromUri]int? QuartierId = null, [FromUri]int? SecteurId = null)
        {
            // Takes the same seventeen filters as the full interventions search and passes them
            // positionally. Many neighbours share the type int? or string, so a swapped argument
            // would compile but filter the wrong field.
            return Project(Service.GetInterventionsSimpleByCriteres(NumeroIntervention, DateDemandeDebut, DateDemandeFin, CodeEtatDemande, CodeEtatTravaux,
                NatureActiviteId, TiersDemandeurId, TiersGestionnaireId, PatrimoineId, TypePatrimoineId, NaturePatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2,
                CodeSIGPatrimoine, LibelleCompletPatrimoine, QuartierId, SecteurId));
        }
    }
}
