namespace Dalrozo.Data.SelfHosting.OdataControllers.Intervention
{
    using Dalrozo.Data.DTOs.Odata.Intervention;
    using Dalrozo.Data.Models.Interventions;
    using Dalrozo.Data.Services.Interventions;
    using Dalrozo.Data.Services.ParcAuto;
    using System.Diagnostics.CodeAnalysis;
    using System.Linq.Expressions;
    using System.Web.Http;
    using Microsoft.AspNet.OData;

    /// <summary>
    /// Contrôlleur des divers fournitures pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class DiversFournitureODataController : DalrozoODataController<IDiversFournituresService, DiversFourniture, DiversFournitureOdataDTO>
    {
        /// <summary>
        /// Contrôlleur des divers fournitures pour gérer le protocole http
        /// </summary>
        /// <param name="context">la connexion a la base de donnée</param>
        /// <param name="diversFournituresService">Service des divers fournitures</param>
        public DiversFournitureODataController(IContext context, IDiversFournituresService diversFournituresService) : base(context, diversFournituresService)
        {
        }
    }
}
