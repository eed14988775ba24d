namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineElementCaracteristique
{
    using System.Linq;
    using System.Web.Http;

    using Dalrozo.Data.Models.Patrimoine;
    using Dalrozo.Data.SelfHosting.Filters;
    using Dalrozo.Data.Services.Patrimoine;
    using Dalrozo.Data.SelfHosting.Controllers.Configuration;

    /// <summary>
    /// Controller for interface web service
    /// </summary>
    [IgnoreNullValuesFilter]
    [License(nameof(OperationsMenu.PatrimoineCaracteristiques))]
    public class WsElementDeclaratifValeursCaracteristiquesController : DalrozoEntityController<IElementValeursCaracteristiquesService, ElementDeclaratifPatrimoineValeurCaracteristique>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WsElementDeclaratifValeursCaracteristiquesController"/> class.
        /// </summary>
        /// <param name="context">Context of the application</param>
        /// <param name="service">Service assoc to the controller</param>
        public WsElementDeclaratifValeursCaracteristiquesController(IContext context, IElementValeursCaracteristiquesService service)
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
        public override IQueryable<ElementDeclaratifPatrimoineValeurCaracteristique> Get()
        {
            // The OData options from the caller compose onto this query. The filter is only the
            // license check on PatrimoineCaracteristiques, the same menu as the equipment values.
            return this.Service.Queries();
        }

        /// <summary>
        /// Get interface elements by id
        /// </summary>
        /// <param name="Id">Element Id</param>
        /// <returns>Element</returns>
        [License(nameof(Operations.Obtenir))]
        [HttpGet]
        [ActionName("GetById")]
        public ElementDeclaratifPatrimoineValeurCaracteristique GetById([FromUri]int Id)
        {
            // An unknown Id is not checked here. The service result goes out as it is.
            return this.Service.GetById(Id);
        }

        /// <summary>
        /// Get interface by asked criteres
        /// </summary>
        /// <param name="PatrimoineId">Patrimoine unique identifier</param>
        /// <param name="CaracteristiqueId">Charcteristic unique identifier</param>
        /// <returns>Founded elements</returns>
        [License(nameof(Operations.Obtenir))]
        [HttpGet]
        [ActionName("GetByCriteres")]
        public IQueryable<ElementDeclaratifPatrimoineValeurCaracteristique> GetByPatrimoineId(
            [FromUri]int? PatrimoineId = null,
            [FromUri]int? CaracteristiqueId = null)
        {
            // The C# method is named GetByPatrimoineId, but it is routed as the GetByCriteres
            // action, so clients see that name. Both filters are optional, and nulls are passed
            // through.
            return Service.GetByCriteres(PatrimoineId, CaracteristiqueId);
        }
    }
}
