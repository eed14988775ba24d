using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Delivery-note line that ships a transfer order line to another store.
    /// </summary>
    public class BordereauLivLigneTransfert : BordereauLivraisonLigne
    {
        #region Proprietes

        public int BonDeTransfertArticleId { get; set; }
        public virtual BonDeTransfertArticle BonDeTransfertArticle { get; set; }

        public override TypeLigneBordereau TypeLigneBordereau => TypeLigneBordereau.Transfert;

        public override Article Article => BonDeTransfertArticle?.Article;

        /// <summary>
        /// A transfer goes to a store, not to a third party, so there is no third-party recipient.
        /// </summary>
        public override Tiers TiersDestinataire => null;

        public override decimal QuantiteALivrer => BonDeTransfertArticle?.QteTransferee ?? decimal.Zero;

        #endregion
    }
}
