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
    /// Contrôlleur bon de sortie magasin pour gérer le protocole http
    /// </summary>
    [Dalrozo.Data.Models.Commun.License(Models.Commun.TypeLicence.OpenData)]
    public class BonDeSortieODataController : DalrozoODataController<IBonDeSortieArticlesService, BonDeSortieArticle, BonDeSortieArticleOdataDTO>
    {
        /// <summary>
        /// Contrôlleur bon de sortie magasin pour gérer le protocole http
        /// </summary>
        /// <param name="context">le contexte de connexion à la base de donnée</param>
        /// <param name="bonDeSortieArticlesService">Le service du bon de sortie d'articles magasin qui fournit l'accès aux données</param>
        public BonDeSortieODataController(IContext context, IBonDeSortieArticlesService bonDeSortieArticlesService) : base(context, bonDeSortieArticlesService)
        {
        }
    }
}
