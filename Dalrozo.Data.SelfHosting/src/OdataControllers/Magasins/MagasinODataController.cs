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
    /// Contrôlleur Magasin pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class MagasinODataController : DalrozoODataController<IMagasinsService, Magasin, MagasinOdataDTO>
    {
        /// <summary>
        /// Contrôlleur Magasin pour gérer le protocole http
        /// </summary>
        /// <param name="context">le contexte de connexion à la base de donnée</param>
        /// <param name="magasinsService">Le service du magasin qui fournit l'accès aux données</param>
        public MagasinODataController(IContext context, IMagasinsService magasinsService) : base(context, magasinsService)
        {
        }
    }
}
