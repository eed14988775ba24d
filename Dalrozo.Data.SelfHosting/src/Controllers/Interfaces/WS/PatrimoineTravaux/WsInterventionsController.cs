/*
 * Exposes interventions over HTTP. Three GET actions return service queries or one intervention,
 * and two POST actions create an intervention, either from a request body or from query-string
 * values. Both creation paths first confirm through the separately injected patrimoine service
 * that the target patrimoine exists. When a check fails they answer 400 Bad Request with a
 * localized message and a Location header built from the "ActionApi" route. On success each path
 * builds the entity through the intervention service, inserts it through the shared context, runs
 * the service's OnAdded hook, saves, and lets the base class produce the response.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.SelfHosting.Filters;
using System;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Web.Http;
using HttpGetAttribute = System.Web.Http.HttpGetAttribute;
using HttpPostAttribute = System.Web.Http.HttpPostAttribute;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Services.Interventions;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineTravaux
{
    using Intervention = Dalrozo.Data.Models.Interventions.Intervention;

    /// <summary>
    /// Gestion des interventions
    /// </summary>
    [License("PatrimoineTravaux")]
    [IgnoreNullValuesFilter]
    public class WsInterventionsController : DalrozoEntityController<IInterventionService, Intervention>
    {
        /// <summary>
        /// Used only in the two creation actions, to check or resolve the patrimoine named by the
        /// request before anything is inserted.
        /// </summary>
        private IPatrimoineService PatrimoineService;
        
        /// <summary>
        /// The base constructor keeps the context and the intervention service, and the patrimoine
        /// service is stored here for the existence checks.
        /// </summary>
        public WsInterventionsController(IContext context, IInterventionService service, IPatrimoineService patrimoineService) : base(context, service)
        {
            PatrimoineService = patrimoineService;
        }

        /// <summary>
        /// Overrides the base class's CanPost flag to true for this controller, which is the one
        /// here that declares creation actions.
        /// </summary>
        protected override bool CanPost => true;

        /// <summary>
        /// Récupérer la liste des interventions
        /// </summary>
        /// <returns></returns>
        [HttpGet, ActionName("Default"), License("Obtenir")]
        public override IQueryable<Intervention> Get()
        {
            // Returns the service's light list query as is, with no filtering or conversion in the
            // controller.
            return Service.GetInterventionsLightList();
        }

        /// <summary>
        /// Récupérer une intervention par son id
        /// </summary>
        /// <param name="Id"></param>
        /// <returns></returns>
        [HttpGet, ActionName("GetById"), License("Obtenir")]
        public Intervention GetById([FromUri]int Id)
        {
            // Returns whatever the service's light lookup yields, so the shape and depth of the
            // returned Intervention are decided there.
            return Service.GetInterventionLightById(Id);
        }

        /// <summary>
        /// Rechercher des interventions par leurs critères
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
        public IQueryable<Intervention> GetByCriteres([FromUri]string NumeroIntervention = null, [FromUri]DateTime? DateDemandeDebut = null,
            [FromUri]DateTime? DateDemandeFin = null, [FromUri]int? CodeEtatDemande = null, [FromUri]int? CodeEtatTravaux = null, [FromUri]int? NatureActiviteId = null,
            [FromUri]int? TiersDemandeurId = null, [FromUri]int? TiersGestionnaireId = null, [FromUri]int? PatrimoineId = null, [FromUri]int? TypePatrimoineId = null,
            [FromUri]int? NaturePatrimoineId = null, [FromUri]string NumeroPatrimoine1 = null, [FromUri]string NumeroPatrimoine2 = null,
            [FromUri]string CodeSIGPatrimoine = null, [FromUri]string LibelleCompletPatrimoine = null, [FromUri]int? QuartierId = null, [FromUri]int? SecteurId = null)
        {
            // All seventeen query-string filters default to null when absent and are passed
            // positionally. Many neighbours share the type int? or string, so a swapped argument
            // here would compile but filter on the wrong field.
            return Service.GetByCriteres(NumeroIntervention, DateDemandeDebut, DateDemandeFin, CodeEtatDemande, CodeEtatTravaux,
                NatureActiviteId, TiersDemandeurId, TiersGestionnaireId, PatrimoineId, TypePatrimoineId, NaturePatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2,
                CodeSIGPatrimoine, LibelleCompletPatrimoine, QuartierId, SecteurId);
        }

        /// <summary>
        /// Creates an intervention from the request body. The body must carry an EquipementId that
        /// points to an existing patrimoine.
        /// </summary>
        [HttpPost, ActionName("CreateFromBody"), License("Créer")]
        public override HttpResponseMessage Post(Intervention entity)
        {
            // Read once so that the insert and the save below go through the same context
            // instance.
            var context = Context;
            // A missing or unreadable body reaches this action as null and gets the else branch's
            // 400 reply.
            if (entity != null)
            {
                // An id is required here; unlike CreateFromUri, this path has no CodeSIG fallback.
                if (!entity.EquipementId.HasValue)
                {
                    var responseInfo = Request.CreateResponse<string>(HttpStatusCode.BadRequest, Strings.VeuillezFournirUnIdentifiantDePatrimoine);
                    responseInfo.Headers.Location = new Uri(Url.Link("ActionApi", null));
                    return responseInfo;
                }

                // The lookup only confirms existence; the loaded patrimoine is not used further.
                var patrimoine = PatrimoineService.GetById(entity.EquipementId.Value);
                if (patrimoine == null)
                {
                    var responseInfo = Request.CreateResponse<string>(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACetIdentifiant);
                    responseInfo.Headers.Location = new Uri(Url.Link("ActionApi", null));
                    return responseInfo;
                }

                // Lets the service fill in the remaining fields of the caller's entity before it
                // is inserted.
                this.Service.CompleteInterventionData(entity);

                // The entity returned by Insert is kept and used from here on, so OnAdded and the
                // response work on that instance.
                entity = context.Insert(entity, true);
                // Runs after the insert and before SaveChanges, so anything the hook changes
                // through the context is saved by the same call.
                this.Service.OnAdded(entity);
                context.SaveChanges();

                return this.CreatePostResponse(entity);
            }
            else
            {
                // Returned when the body is null; no service or context call has been made at this
                // point.
                var responseInfo = Request.CreateResponse<string>(HttpStatusCode.BadRequest, Strings.VeuillezRenseignerLesInformationsDeLInterventionACreer);
                responseInfo.Headers.Location = new Uri(Url.Link("ActionApi", null));
                return responseInfo;
            }
        }

        /// <summary>
        /// Creates an intervention from query-string values. The patrimoine can be given by
        /// EquipementId or by CodeSIG, and EquipementId wins when both are present.
        /// </summary>
        [HttpPost, ActionName("CreateFromUri"), License("Créer")]
        public HttpResponseMessage CreateIntervention([FromUri] int? EquipementId = null, [FromUri] int? NatureActiviteId = null,
            [FromUri] int? EtatDemande = null, [FromUri] int? EtatTravaux = null, [FromUri] int? TiersDemandeurId = null, [FromUri] int? TiersGestionnaireId = null,
            [FromUri] string Objet = null, [FromUri] string Description = null, [FromUri] string Lieu = null, [FromUri] decimal? CoordonneeX = null, [FromUri] decimal? CoordonneeY = null,
            [FromUri] string CodeSIG = null)
        {
            var context = Context;
            // An empty CodeSIG counts as missing, so "?CodeSIG=" alone is rejected just like no
            // parameters at all.
            if (!EquipementId.HasValue && string.IsNullOrEmpty(CodeSIG))
            {
                var responseInfo = Request.CreateResponse<string>(HttpStatusCode.BadRequest, Strings.VeuillezFournirUnIdentifiantDePatrimoineOuUnCodeSIG);
                responseInfo.Headers.Location = new Uri(Url.Link("ActionApi", null));
                return responseInfo;
            }
            else
            {
                // Filled by one of the two branches below; either branch returns early when no
                // patrimoine is found.
                Models.Patrimoine.Patrimoine patrimoine = null;
                // With no id, the code resolves the patrimoine from CodeSIG. For example,
                // CodeSIG=X matching a patrimoine with Id 42 sets EquipementId to 42.
                if (!EquipementId.HasValue)
                {
                    // If several patrimoines share the code, only the first one the service
                    // returns is used.
                    patrimoine = PatrimoineService.GetByCodeSIG(CodeSIG).FirstOrDefault();
                    if (patrimoine != null)
                        EquipementId = patrimoine.Id;
                    else
                    {
                        var responseInfo = Request.CreateResponse<string>(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACeCodeSIG);
                        responseInfo.Headers.Location = new Uri(Url.Link("ActionApi", null));
                        return responseInfo;
                    }
                }
                else
                {
                    // Here CodeSIG is ignored even if it was also supplied.
                    patrimoine = PatrimoineService.GetById(EquipementId.Value);
                    if (patrimoine == null)
                    {
                        var responseInfo = Request.CreateResponse<string>(HttpStatusCode.BadRequest, Strings.AucunPatrimoineNeCorrespondACetIdentifiant);
                        responseInfo.Headers.Location = new Uri(Url.Link("ActionApi", null));
                        return responseInfo;
                    }
                }

                // EquipementId.Value cannot throw here, because both branches above either set it
                // or return. The other values go through as received, nulls included.
                var entity = Service.CreateIntervention(EquipementId.Value, NatureActiviteId, EtatDemande, EtatTravaux, TiersDemandeurId, TiersGestionnaireId, Objet, Description, Lieu, CoordonneeX, CoordonneeY);

                // As in Post, the instance returned by Insert replaces the built one.
                entity = context.Insert(entity, true);

                // Called between insert and save, in the same order as in Post.
                this.Service.OnAdded(entity);
                context.SaveChanges();

                return this.CreatePostResponse(entity);
            }
        }
    }
}
