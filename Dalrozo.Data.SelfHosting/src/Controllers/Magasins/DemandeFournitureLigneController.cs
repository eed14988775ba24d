using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Achats;
using Dalrozo.Data.Services.Magasins;
using Dalrozo.Data.SelfHosting.Filters;
using System.Net.Http;
using System.Web.Http;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.SelfHosting.Controllers.Magasins
{
    /// <summary>
    /// Controleur Web API des lignes de demande de fourniture.
    /// </summary>
    public class DemandeFournitureLigneController : DalrozoEntityController<IDemandeFournitureLigneService, DemandeFournitureLigne>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="demandeFournitureLigneService">Service Web des lignes de demande de fourniture.</param>
        /// <param name="articlesService">Service des articles.</param>
        /// <param name="demandeFournituresService">Service Web des demandes de fournitures.</param>
        /// <param name="livraisonLignesService">Service Web des lignes de livraison.</param>
        /// <param name="bonDeSortieArticlesService">Service Web des bon de sortie d'articles.</param>
        /// <param name="magasinsService">Service Web des magasins.</param>
        /// <param name="articlesMagasinsService">Service Web des articles Magasins.</param>
        /// <param name="bordereauLivLigneDeDemandeService">Service des BL par ligne de demandes.</param>
        public DemandeFournitureLigneController(IContext context,
                                                IDemandeFournitureLigneService demandeFournitureLigneService,
                                                IArticlesService articlesService,
                                                IDemandeFournituresService demandeFournituresService,
                                                ILivraisonLignesService livraisonLignesService,
                                                IBonDeSortieArticlesService bonDeSortieArticlesService,
                                                IMagasinsService magasinsService,
                                                IArticleMagasinService articlesMagasinsService,
                                                IBordereauLivLigneDeDemandeService bordereauLivLigneDeDemandeService)
            : base(context, demandeFournitureLigneService) 
        {
            // Every dependency is kept as given; none is checked for null, so a missing
            // registration only fails when that service is first used.
            ArticlesService = articlesService;
            // These services are stored for the controller's own use; no action in this class
            // reads them yet, so routes come only from the base entity controller.
            DemandeFournituresService = demandeFournituresService;
            LivraisonLignesService = livraisonLignesService;
            BonDeSortieArticlesService = bonDeSortieArticlesService;
            MagasinsService = magasinsService;
            ArticlesMagasinsService = articlesMagasinsService;
            // Assignment order does not matter, since the constructor makes no calls on any of
            // these services.
            BordereauLivLigneDeDemandeService = bordereauLivLigneDeDemandeService;
        }

        #endregion CONSTRUCTEURS

        #region PROPRIETES

        /// <summary>
        /// Service Web des articles.
        /// </summary>
        private IArticlesService ArticlesService { get; set; }

        /// <summary>
        /// Service Web des demandes de fournitures.
        /// </summary>
        private IDemandeFournituresService DemandeFournituresService { get; set; }
        /// <summary>
        /// Service Web des lignes de livraison.
        /// </summary>
        private ILivraisonLignesService LivraisonLignesService { get; set; }

        /// <summary>
        /// Service Web des bons de sorties d'articles.
        /// </summary>
        private IBonDeSortieArticlesService BonDeSortieArticlesService { get; set; }

        /// <summary>
        /// Service Web des magasins.
        /// </summary>
        private IMagasinsService MagasinsService { get; set; }

        /// <summary>
        /// Service Web des articles par magasin.
        /// </summary>
        private IArticleMagasinService ArticlesMagasinsService { get; set; }

        /// <summary>
        /// Service web des BL par ligne de demande.
        /// </summary>
        private IBordereauLivLigneDeDemandeService BordereauLivLigneDeDemandeService { get; set; }



        #endregion PROPRIETES


    }
}
