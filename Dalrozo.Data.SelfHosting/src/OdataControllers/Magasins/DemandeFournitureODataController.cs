using Dalrozo.Data.DTOs.Odata.Stock;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Services.Magasins;
using Dalrozo.Data.Services.Patrimoine;
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Web.Http;
using Microsoft.AspNet.OData;

namespace Dalrozo.Data.SelfHosting.OdataControllers.Magasins
{
    /// <summary>
    /// Contrôlleur demande de fournitures pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class DemandeFournitureODataController : DalrozoODataController<IDemandeFournituresService, DemandeFourniture, DemandeFournitureOdataDTO>
    {
        /// <summary>
        /// Contrôlleur demande de fournitures pour gérer le protocole http
        /// </summary>
        /// <param name="context">Le contexte de connexion à la base de donnée</param>
        /// <param name="demandeFournituresService">Service, Couche d'accès aux données pour les DemandeFourniture</param>
        public DemandeFournitureODataController(IContext context, IDemandeFournituresService demandeFournituresService) : base(context, demandeFournituresService)
        {
        }
    }
}
