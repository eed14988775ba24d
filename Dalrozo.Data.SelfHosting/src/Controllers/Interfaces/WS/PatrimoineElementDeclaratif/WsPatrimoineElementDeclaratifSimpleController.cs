namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineElementDeclaratif
{
    using System.Linq;
    using System.Web.Http;
    using AutoMapper;

    using Dalrozo.Data.DTOs.Patrimoine;
    using Dalrozo.Data.Models.Patrimoine;
    using Dalrozo.Data.SelfHosting.Controllers.Configuration;
    using Dalrozo.Data.SelfHosting.Filters;
    using Dalrozo.Data.Services.Patrimoine;

    /// <summary>
    /// Controller for interface web service
    /// </summary>
    [IgnoreNullValuesFilter]
    [License(nameof(OperationsMenu.PatrimoineElements))]
    public class WsPatrimoineElementDeclaratifSimpleController : DalrozoDTOController<IPatrimoineService, Patrimoine, ElementDeclaratifPatrimoineSimple>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WsPatrimoineElementDeclaratifSimpleController"/> class.
        /// </summary>
        /// <param name="context">Context of the application</param>
        /// <param name="service">Service assoc to the controller</param>
        public WsPatrimoineElementDeclaratifSimpleController(IContext context, IPatrimoineService service)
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
        public override IQueryable<ElementDeclaratifPatrimoineSimple> Get()
        {
            // Project maps the Patrimoine query to ElementDeclaratifPatrimoineSimple while it is
            // still a query. Only active simple declared elements are listed, and the DTO is all
            // that goes out.
            return this.Project(this.Service.GetPatrimoineElementsDeclaratifsSimpleActifs());
        }

        /// <summary>
        /// Get interface elements by id
        /// </summary>
        /// <param name="Id">Element Id</param>
        /// <returns>Element</returns>
        [License(nameof(Operations.Obtenir))]
        [HttpGet]
        [ActionName("GetById")]
        public ElementDeclaratifPatrimoineSimple GetById([FromUri]int Id)
        {
            // This action maps one loaded entity with AutoMapper instead of Project, because the
            // service returns a single object, not a query. The map and the projection must
            // therefore be configured the same way, or GetById and the list actions give different
            // shapes.
            return AutoMapper.Mapper.Map<ElementDeclaratifPatrimoineSimple>(this.Service.GetPatrimoineElementDeclaratifSimpleById(Id));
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
        public IQueryable<ElementDeclaratifPatrimoineSimple> GetByValeurCaracteristique(
        [FromUri]int CaracteristiqueId1,
        [FromUri]string ValeurCaracteristique1,
        [FromUri]int? CaracteristiqueId2 = null,
        [FromUri]string ValeurCaracteristique2 = null,
        [FromUri]int? CaracteristiqueId3 = null,
        [FromUri]string ValeurCaracteristique3 = null)
        {
            // The first characteristic pair is required, because its parameters have no default.
            // Pairs 2 and 3 are optional. An Id sent without its value, or a value without its Id,
            // is passed through as it is, and the service decides what it means.
            return this.Project(this.Service.GetPatrimoineElementsDeclaratifsSimpleActifsByValeurCaracteristique(
                CaracteristiqueId1,
                ValeurCaracteristique1,
                CaracteristiqueId2,
                ValeurCaracteristique2,
                CaracteristiqueId3,
                ValeurCaracteristique3));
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
        public IQueryable<ElementDeclaratifPatrimoineSimple> GetByCriteres(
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
            // The four father parameters are alternative ways to identify the parent asset, and
            // they are all forwarded together. InclureSousElements is a plain bool that defaults
            // to false, so sub-elements are left out unless the caller asks for them.
            return this.Project(this.Service.GetPatrimoineElementsDeclaratifsSimpleActifsByCriteres(PatrimoinePereId, NumeroPatrimoine1Pere, NumeroPatrimoine2Pere, CodeSIGPere, CaracteristiqueId1, ValeurCaracteristique1, CaracteristiqueId2, ValeurCaracteristique2, LibelleComplet, InclureSousElements));
        }
    }
}
