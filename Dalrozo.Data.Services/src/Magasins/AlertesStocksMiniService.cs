using System.Linq;
using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Builds the minimum-stock alerts of a user and holds their row shape. The restrictive rights
    /// service is kept for callers of this class.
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

        /// <summary>
        /// Returns one row per article of the stores and domains the user follows whose stock is
        /// at or below its alert threshold. The quantity still to be delivered on accepted orders
        /// for that store is added to the stock first when the user's setting asks for it, and
        /// articles whose threshold is zero are only kept when the user's setting includes them.
        /// </summary>
        public System.Linq.IQueryable<Alerte> GetAlertes(int utilisateurId)
        {
            var inclureSeuilAZero = ConfigUtilisateurService.GetValue<bool>(ParametreConfigUtilisateur.Magasins_AlertesStockMiniInclureSeuilAZero, utilisateurId);
            var tenirCompteDesQuantitesEnCommande = ConfigUtilisateurService.GetValue<bool>(ParametreConfigUtilisateur.Magasins_AlertesStockMiniTenirCompteDesQuantitesEnCommande, utilisateurId);

            var alertes = Set<AlerteStockMini>().Where(a => a.UtilisateurId == utilisateurId);
            var commandes = Set<Commande>();
            var commandeVentilLignes = Set<CommandeVentilLigne>();
            var livraisonLignes = Set<LivraisonLigne>();

            // Quantity still to deliver: per breakdown line of an accepted, not fully delivered
            // order for this store and article, the ordered quantity less what was delivered,
            // converted to stock units. Over-delivered lines count as zero.
            var lignes = Set<ArticleMagasin>()
                .Where(am => alertes.Any(a => a.MagasinId == am.MagasinId && a.DomaineId == am.Article.ArticleModele.DomaineId)
                             && !am.Article.Archivage
                             && (inclureSeuilAZero || am.SeuilAlerte > 0))
                .Select(am => new
                {
                    ArticleMagasin = am,
                    QteRestantALivrer = commandeVentilLignes
                        .Where(v => v.MagasinId == am.MagasinId && v.CommandeLigne.ArticleId == am.ArticleId
                                    && commandes.Any(c => c.Id == v.CommandeLigne.CommandeId
                                                          && (c.EtatCommande == EtatCommande.Acceptée || c.EtatCommande == EtatCommande.AcceptéeParLesSignataires)
                                                          && c.EtatLivraison != EtatLivraison.LivreTotalement))
                        .Select(v => (v.QuantiteCommandee - (livraisonLignes.Where(ll => ll.CommandeVentilLigneId == v.Id).Sum(ll => (decimal?)ll.QteLivree) ?? 0)) * v.CommandeLigne.CoefficientDeConversion)
                        .Where(q => q > 0)
                        .Sum(q => (decimal?)q) ?? 0
                });

            lignes = tenirCompteDesQuantitesEnCommande
                ? lignes.Where(l => l.ArticleMagasin.QuantiteEnStock + l.QteRestantALivrer <= l.ArticleMagasin.SeuilAlerte)
                : lignes.Where(l => l.ArticleMagasin.QuantiteEnStock <= l.ArticleMagasin.SeuilAlerte);

            return lignes
                .OrderBy(l => l.ArticleMagasin.Magasin.Libelle)
                .ThenBy(l => l.ArticleMagasin.Article.Numero)
                .Select(l => new Alerte
                {
                    ArticleNumero = l.ArticleMagasin.Article.Numero,
                    ArticleDesignation = l.ArticleMagasin.Article.ArticleModele.Designation,
                    ArticleTaille = l.ArticleMagasin.Article.Taille,
                    ArticleCouleur = l.ArticleMagasin.Article.Couleur,
                    ArticleConditionnement = l.ArticleMagasin.Article.ConditionnementArticle,
                    MagasinLibelle = l.ArticleMagasin.Magasin.Libelle,
                    MagasinLocalisation = l.ArticleMagasin.MagasinLocalisation.LibelleComplet,
                    QuantiteEnStock = l.ArticleMagasin.QuantiteEnStock,
                    StockMini = l.ArticleMagasin.StockMini,
                    SeuilAlerte = l.ArticleMagasin.SeuilAlerte,
                    QteRestantALivrer = l.QteRestantALivrer
                });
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
