using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Holds the row shape for minimum-stock alerts. The injected services are kept for callers of
    /// this class.
    /// </summary>
    public class AlertesStocksMiniService : Service, IAlertesStocksMiniService
    {
        private IDroitsRestrictifsService DroitsRestrictifsService { get; set; }
        private IConfigurationUtilisateurService ConfigUtilisateurService { get; set; }

        public AlertesStocksMiniService(IDbContext dbContext, IDroitsRestrictifsService droitsRestrictifsService,
            IConfigurationUtilisateurService configUtilisateurService) : base(dbContext)
        {
            DroitsRestrictifsService = droitsRestrictifsService;
            ConfigUtilisateurService = configUtilisateurService;
        }

        public System.Linq.IQueryable<Alerte> GetAlertes(int utilisateurId)
        {
            throw new System.NotImplementedException();
        }

        /// <summary>
        /// Flat projection of an article in a store whose stock is compared against its minimum and
        /// alert threshold.
        /// </summary>
        public class Alerte
        {
            public string ArticleNumero { get; set; }

            /// <summary>
            /// Computed on every read from the designation, size, colour and packaging fields, so
            /// those fields should be set first.
            /// </summary>
            public string ArticleDesignationComplet
            {
                get
                {
                    return Article.GetDesignationComplet(
                        ArticleDesignation,
                        ArticleTaille,
                        ArticleCouleur,
                        ArticleConditionnement);
                }
            }

            public string ArticleDesignation { get; set; }

            public Taille ArticleTaille { get; set; }

            public Couleur ArticleCouleur { get; set; }

            public ConditionnementArticle ArticleConditionnement { get; set; }

            public string MagasinLibelle { get; set; }

            public string MagasinLocalisation { get; set; }
            
            public decimal QuantiteEnStock { get; set; }

            public decimal StockMini { get; set; }

            public decimal SeuilAlerte { get; set; }

            /// <summary>
            /// Quantity still on order and not yet delivered, kept next to the stock figures.
            /// </summary>
            public decimal QteRestantALivrer { get; set; }
        }
    }
}
