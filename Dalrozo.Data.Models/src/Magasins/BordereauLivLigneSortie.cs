using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Delivery-note line that ships a stock exit slip line.
    /// </summary>
    public class BordereauLivLigneSortie : BordereauLivraisonLigne
    {
        #region Proprietes

        public int BonDeSortieArticleId { get; set; }
        public virtual BonDeSortieArticle BonDeSortieArticle { get; set; }

        public int? BordereauLivLigneDeDemandeId { get; set; }
        public virtual BordereauLivLigneDeDemande BordereauLivLigneDeDemande { get; set; }

        public override TypeLigneBordereau TypeLigneBordereau => TypeLigneBordereau.Sortie;

        public override Article Article => BonDeSortieArticle?.Article;

        /// <summary>
        /// Requester of the exit slip; null when the slip has none or is not loaded.
        /// </summary>
        public override Tiers TiersDestinataire => BonDeSortieArticle?.BonDeSortie?.TiersDemandeur;

        public override decimal QuantiteALivrer => BonDeSortieArticle?.QteSortie ?? decimal.Zero;

        #endregion
    }
}
