using Dalrozo.Data.Models.Magasins;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Ligne de livraison
    /// </summary>
    public class LivraisonLigne : Entity
    {
        /// <summary>
        /// Identifiant du bon de livraison
        /// </summary>
        public int BonDeLivraisonId { get; set; }

        /// <summary>
        /// Bon de livraison
        /// </summary>
        public virtual BonDeLivraison BonDeLivraison { get; set; }

        /// <summary>
        /// Identifiant du bon de commande
        /// </summary>
        public int CommandeVentilLigneId { get; set; }

        /// <summary>
        /// Bon de commande
        /// </summary>
        public virtual CommandeVentilLigne CommandeVentilLigne { get; set; }
        /// <summary>
        /// Identifiant de la ligne de commande
        /// </summary>
        public int CommandeLigneId { get; set; }

        /// <summary>
        /// Ligne de commande
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual CommandeLigne CommandeLigne { get; set; }

        /// <summary>
        /// Identifiant de la ligne de la demande de fourniture
        /// </summary>
        public int? DemandeFournitureLigneId { get; set; }

        /// <summary>
        /// Ligne de la demande de fourniture
        /// </summary>
        [IgnoreDataMember]
        [JsonIgnore]
        public virtual DemandeFournitureLigne DemandeFournitureLigne { get; set; }

        /// <summary>
        /// Quantité livrée
        /// </summary>
        public decimal QteLivree { get; set; }
    }
}
