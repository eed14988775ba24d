/*
 * Base type for delivery-note lines. Each subclass supplies the article, the third-party
 * recipient, the quantity to deliver and the line type, and the shared members build display text
 * and a recipient key from them.
 */
using Newtonsoft.Json;
using System.Runtime.Serialization;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// KnownType lets data-contract serialization resolve the three concrete line types behind a
    /// base-typed reference.
    /// </summary>
    [KnownType(typeof(BordereauLivLigneSortie))]
    [KnownType(typeof(BordereauLivLigneTransfert))]
    [KnownType(typeof(BordereauLivLigneDeCommande))]
    public abstract class BordereauLivraisonLigne : Entity
    {
        #region Proprietes

        public int BordereauLivraisonId { get; set; }

        [JsonIgnore]
        [IgnoreDataMember]
        public virtual BordereauLivraison BordereauLivraison { get; set; }

        public string NumeroColis { get; set; }

        public decimal QuantiteLivree { get; set; }

        public EtatLivraison? EtatLivraison { get; set; }

        public int? ReferentielColisId { get; set; }
        public virtual ReferentielColis ReferentielColis { get; set; }

        public virtual string Designation => null;

        public virtual string NumeroInventaire => null;

        /// <summary>
        /// With no parcel reference, the line's own Designation is used, which is null unless a
        /// subclass overrides it. With one, the parcel label is used, or null if the parcel is not
        /// loaded.
        /// </summary>
        public virtual string Description  =>  (!ReferentielColisId.HasValue) ? Designation : ReferentielColis?.Libelle;
        

        public string Destinataire => TiersDestinataire?.ToString() ?? MagasinDestination?.Libelle;

        public abstract TypeLigneBordereau TypeLigneBordereau { get; }

        public abstract Article Article { get; }

        public abstract Tiers TiersDestinataire { get; }

        public abstract decimal QuantiteALivrer { get; }

        /// <summary>
        /// Positive for a third party and negated for a store, so one value tells the two apart.
        /// Third party 12 gives 12, store 5 gives -5, and neither gives null.
        /// </summary>
        public int? DestinataireId => TiersDestinataire?.Id ?? -MagasinDestination?.Id;

        public virtual Magasin MagasinDestination => null;

        public int? SignatureId { get; set; }
        #endregion

    }
}
