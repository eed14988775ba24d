namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineElementDeclaratif
{
    using System.Linq;
    using System.Web.Http;

    using Dalrozo.Data.Models.Patrimoine;
    using Dalrozo.Data.SelfHosting.Controllers.Configuration;
    using Dalrozo.Data.SelfHosting.Filters;
    using Dalrozo.Data.Services.Patrimoine;

    /// <summary>
    /// Controller for interface web service
    /// </summary>
    [IgnoreNullValuesFilter]
    [License(nameof(OperationsMenu.PatrimoineElements))]
    public class WsPatrimoineElementDeclaratifController : DalrozoEntityController<IPatrimoineService, Patrimoine>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WsPatrimoineElementDeclaratifController"/> class.
        /// </summary>
        /// <param name="context">Context of the application</param>
        /// <param name="service">Service assoc to the controller</param>
        public WsPatrimoineElementDeclaratifController(IContext context, IPatrimoineService service)
            : base(context, service)
        {
        }

        /// <summary>
        /// Get interface elements
        /// </summary>
        /// <returns>List of element</returns>
        [License(nameof(Operations.Obtenir))]
        [HttpGet]
        [ActionName("Default")]
        public override IQueryable<Patrimoine> Get()
        {
            // Unlike the Simple controller, this returns the full Patrimoine entity with no
            // projection. Any column added to the model is exposed here.
            return this.Service.GetPatrimoineElementsDeclaratifsActifs();
        }

        /// <summary>
        /// Get interface elements by id
        /// </summary>
        /// <param name="Id">Element Id</param>
        /// <returns>Element</returns>
        [License(nameof(Operations.Obtenir))]
        [HttpGet]
        [ActionName("GetById")]
        public Patrimoine GetById([FromUri]int Id)
        {
            // The result is sent unmapped. A null from the service for an unknown Id reaches the
            // client as it is.
            return this.Service.GetPatrimoineElementDeclaratifById(Id);
        }

        /// <summary>
        /// Get interface by asked criteria
        /// </summary>
        /// <param name="CaracteristiqueId1">Characteristic Id 1</param>
        /// <param name="ValeurCaracteristique1">Characteristic value 1</param>
        /// <param name="CaracteristiqueId2">Characteristic Id 2</param>
        /// <param name="ValeurCaracteristique2">Characteristic value 2</param>
        /// <param name="CaracteristiqueId3">Characteristic Id 3</param>
        /// <param name="ValeurCaracteristique3">Characteristic value 3</param>
        /// <returns>Founded elements</returns>
        [License(nameof(Operations.Obtenir))]
        [HttpGet]
        [ActionName("GetByValeurCaracteristique")]
        public IQueryable<ElementDeclaratifPatrimoine> GetByValeurCaracteristique(
        [FromUri]int CaracteristiqueId1,
        [FromUri]string ValeurCaracteristique1,
        [FromUri]int? CaracteristiqueId2 = null,
        [FromUri]string ValeurCaracteristique2 = null,
        [FromUri]int? CaracteristiqueId3 = null,
        [FromUri]string ValeurCaracteristique3 = null)
        {
            // This action is declared as ElementDeclaratifPatrimoine, not the controller's
            // Patrimoine type. Pair 1 is required, and pairs 2 and 3 are optional.
            return this.Service.GetPatrimoineElementsDeclaratifsActifsByValeurCaracteristique(
                CaracteristiqueId1,
                ValeurCaracteristique1,
                CaracteristiqueId2,
                ValeurCaracteristique2,
                CaracteristiqueId3,
                ValeurCaracteristique3);
        }

        /// <summary>
        /// Get interface by asked criteres
        /// </summary>
        /// <param name="PatrimoinePereId">Patrimoine father identifier</param>
        /// <param name="NumeroPatrimoine1Pere">Patrimoine number 1 father</param>
        /// <param name="NumeroPatrimoine2Pere">Patrimoine number 2 father</param>
        /// <param name="CodeSIGPere">Patrimoine sig code father</param>
        /// <param name="CaracteristiqueId1">Charcteristic unique identifier 1</param>
        /// <param name="ValeurCaracteristique1">Characteristic value 1</param>
        /// <param name="CaracteristiqueId2">Characteristic unique identifier 2</param>
        /// <param name="ValeurCaracteristique2">Characteristic value 2</param>
        /// <param name="LibelleComplet">Libelle complete</param>
        /// <param name="InclureSousElements">Include sub elements</param>
        /// <returns>Founded elements</returns>
        [License(nameof(Operations.Obtenir))]
        [HttpGet]
        [ActionName("GetByCriteres")]
        public IQueryable<ElementDeclaratifPatrimoine> GetByCriteres(
            [FromUri]int? PatrimoinePereId = null,
            [FromUri]string NumeroPatrimoine1Pere = null,
            [FromUri]string NumeroPatrimoine2Pere = null,
            [FromUri]string CodeSIGPere = null,
            [FromUri]int? CaracteristiqueId1 = null,
            [FromUri]string ValeurCaracteristique1 = null,
            [FromUri]int? CaracteristiqueId2 = null,
            [FromUri]string ValeurCaracteristique2 = null,
            [FromUri]string LibelleComplet = null,
            [FromUri]bool InclureSousElements = false)
        {
            // This shares its parameters and order with the Simple controller's GetByCriteres.
            // Keep the two in step, because clients call both with the same query strings.
            return this.Service.GetPatrimoineElementsDeclaratifsActifsByCriteres(PatrimoinePereId, NumeroPatrimoine1Pere, NumeroPatrimoine2Pere, CodeSIGPere, CaracteristiqueId1, ValeurCaracteristique1, CaracteristiqueId2, ValeurCaracteristique2, LibelleComplet, InclureSousElements);
        }
    }
}
