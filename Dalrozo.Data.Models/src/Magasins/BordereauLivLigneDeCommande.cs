using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Delivery-note line that ships the delivery line of a purchase order.
    /// </summary>
    public class BordereauLivLigneDeCommande : BordereauLivraisonLigne
    {
        #region Proprietes

        public int LivraisonLigneId { get; set; }
        public virtual LivraisonLigne LivraisonLigne { get; set; }

        public override TypeLigneBordereau TypeLigneBordereau => TypeLigneBordereau.Commande;

        /// <summary>
        /// Item of the order line; null when the line or the order line is not loaded.
        /// </summary>
        public override Article Article => LivraisonLigne?.CommandeLigne?.Article;

        /// <summary>
        /// Requester of the supply request behind the delivery line, if any.
        /// </summary>
        public override Tiers TiersDestinataire => LivraisonLigne?.DemandeFournitureLigne?.DemandeFourniture?.TiersDemandeur;

        public override decimal QuantiteALivrer => LivraisonLigne?.QteLivree ?? decimal.Zero;

        #endregion
    }
}
