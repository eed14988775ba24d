namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.WS.PatrimoineCaracteristique
{
    using System.Collections.Generic;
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
    public class WsEquipementValeursCaracteristiquesController : DalrozoEntityController<IEquipementValeursCaracteristiquesService, EquipementValeurCaracteristique>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="WsEquipementValeursCaracteristiquesController"/> class.
        /// </summary>
        /// <param name="context">Context of the application</param>
        /// <param name="service">Service assoc to the controller</param>
        public WsEquipementValeursCaracteristiquesController(IContext context, IEquipementValeursCaracteristiquesService service)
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
        public override IQueryable<EquipementValeurCaracteristique> Get()
        {
            // The result stays an IQueryable so the OData query options from the caller are
            // applied to the service query, not to a list already in memory. No filtering is done
            // here, so the class-level and action-level License attributes are the only gate.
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
        public EquipementValeurCaracteristique GetById([FromUri]int Id)
        {
            // The method has no null check. Whatever the service returns for an unknown Id,
            // including null, goes to the client unchanged.
            return this.Service.GetById(Id);
        }

        /// <summary>
        /// Get interface by asked criteres
        /// </summary>
        /// <param name="PatrimoineId">Patrimoine unique identifier</param>
        /// <param name="NumeroPatrimoine1">Patrimoine number 1</param>
        /// <param name="NumeroPatrimoine2">Patrimoine number 2</param>
        /// <param name="CodeSIG">Patrimoine sig code</param>
        /// <param name="CaracteristiqueId">Charcteristic unique identifier</param>
        /// <param name="CategorieId">Category unique identifier</param>
        /// <param name="IncludeDefaultValues">Include default values</param>
        /// <returns>Founded elements</returns>
        [License(nameof(Operations.Obtenir))]
        [HttpGet]
        [ActionName("GetByCriteres")]
        public IQueryable<EquipementValeurCaracteristique> GetByCriteres(
            [FromUri]int? PatrimoineId = null,
            [FromUri]string NumeroPatrimoine1 = null,
            [FromUri]string NumeroPatrimoine2 = null,
            [FromUri]string CodeSIG = null,
            [FromUri]int? CaracteristiqueId = null,
            [FromUri]int? CategorieId = null,
            [FromUri]bool? IncludeDefaultValues = false)
        {
            // Every criterion is optional, and each null is passed through as it is.
            // IncludeDefaultValues is a nullable bool that defaults to false, so leaving it out of
            // the query string passes false, not null. The service decides how an all-null call is
            // filtered.
            return Service.GetByCriteres(PatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2, CodeSIG, CaracteristiqueId, CategorieId, IncludeDefaultValues);
        }

        /// <summary>
        /// Get interface by asked criteres
        /// </summary>
        /// <param name="PatrimoineId">Patrimoine unique identifier</param>
        /// <param name="NumeroPatrimoine1">Patrimoine number 1</param>
        /// <param name="NumeroPatrimoine2">Patrimoine number 2</param>
        /// <param name="CodeSIG">Patrimoine sig code</param>
        /// <param name="CaracteristiqueId">Charcteristic unique identifier</param>
        /// <param name="CategorieId">Category unique identifier</param>
        /// <returns>Founded elements</returns>
        [License(nameof(Operations.Obtenir))]
        [HttpGet]
        [ActionName("GetForExport")]
        public IEnumerable<EquipementValeurCaracteristiqueWS> GetForExport(
            [FromUri]int? PatrimoineId = null,
            [FromUri]string NumeroPatrimoine1 = null,
            [FromUri]string NumeroPatrimoine2 = null,
            [FromUri]string CodeSIG = null,
            [FromUri]int? CaracteristiqueId = null,
            [FromUri]int? CategorieId = null)
        {
            // This returns IEnumerable instead of IQueryable, so the export rows come back from
            // the service already shaped as EquipementValeurCaracteristiqueWS. OData options on
            // the caller's request are not composed into the service query here. This action takes
            // no IncludeDefaultValues.
            return Service.GetForExport(PatrimoineId, NumeroPatrimoine1, NumeroPatrimoine2, CodeSIG, CaracteristiqueId, CategorieId);
        }
    }
}
