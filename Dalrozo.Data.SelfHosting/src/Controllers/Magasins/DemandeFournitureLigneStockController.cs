/*
 * Serves DemandeFournitureLigne entities through the shared DalrozoEntityController base, typed on
 * IDemandeFournitureLigneService and DemandeFournitureLigne. The constructor hands the context and
 * the line service to that base. It keeps seven further services in private properties of this
 * class.
 */
using Dalrozo.Data.DTOs.Achats;
using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Achats;
using Dalrozo.Data.Services.Magasins;
using Microsoft.AspNet.OData;
using Microsoft.AspNet.OData.Query;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Magasins
{
    /// <summary>
    /// The two generic arguments tie the base controller's entity operations to demande-fourniture
    /// lines and to the service that handles them.
    /// </summary>
    public class DemandeFournitureLigneStockController : DalrozoEntityController<IDemandeFournitureLigneService, DemandeFournitureLigne>
    {
        /// <summary>
        /// Only context and demandeFournitureLigneService reach the base constructor. The other
        /// services are held here alone, so only members of this class can reach them.
        /// </summary>
        public DemandeFournitureLigneStockController(IContext context, IDemandeFournitureLigneService demandeFournitureLigneService, IArticlesService articlesService, IDemandeFournituresService demandeFournituresService, ILivraisonLignesService livraisonLignesService, IBonDeSortieArticlesService bonDeSortieArticlesService, IMagasinsService magasinsService, IArticleMagasinService articlesMagasinsService, IBordereauLivLigneDeDemandeService bordereauLivLigneDeDemandeService) : base(context, demandeFournitureLigneService)
        {
            ArticlesService = articlesService;
            DemandeFournituresService = demandeFournituresService;
            LivraisonLignesService = livraisonLignesService;
            BonDeSortieArticlesService = bonDeSortieArticlesService;
            MagasinsService = magasinsService;
            ArticlesMagasinsService = articlesMagasinsService;
            BordereauLivLigneDeDemandeService = bordereauLivLigneDeDemandeService;
        }

        /// <summary>
        /// Each service property has a private setter, so it can change only from inside this
        /// controller.
        /// </summary>
        private IArticlesService ArticlesService { get; set; }
        private IDemandeFournituresService DemandeFournituresService { get; set; }
        private ILivraisonLignesService LivraisonLignesService { get; set; }
        private IBonDeSortieArticlesService BonDeSortieArticlesService { get; set; }
        private IMagasinsService MagasinsService { get; set; }
        private IArticleMagasinService ArticlesMagasinsService { get; set; }
        private IBordereauLivLigneDeDemandeService BordereauLivLigneDeDemandeService { get; set; }
    }
}
