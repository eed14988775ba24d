using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Ligne de Commande
    /// </summary>
    public class CommandeLigne : Entity
    {
        /// <summary>
        /// Identifiant de l'article concerné
        /// </summary>
        public int? ArticleId { get; set; }
        /// <summary>
        /// Article chargé en différé ; reste null quand ArticleId est null, la ligne ne vivant
        /// alors que par sa Designation et sa ReferenceFournisseur.
        /// </summary>
        public virtual Article Article { get; set; }
        /// <summary>
        /// Désignation de l'article
        /// </summary>
        public string Designation { get; set; }

        /// <summary>
        /// Référence fournisseur
        /// </summary>
        public string ReferenceFournisseur { get; set; }

        /// <summary>
        /// Coefficient de conversion (mini = 1)
        /// </summary>
        [Required]
        public decimal CoefficientDeConversion { get; set; }

        /// <summary>
        /// Clé de la commande
        /// </summary>
        public int CommandeId { get; set; }

        /// <summary>
        /// Clé de la nomenclature
        /// </summary>
        public int? NomenclatureId { get; set; }

        /// <summary>
        /// Identifiant de la nomenclature
        /// </summary>
        public virtual Nomenclature Nomenclature { get; set; }

        /// <summary>
        /// Prix HT
        /// </summary>
        public decimal PrixHT { get; set; }

        /// <summary>
        /// Taux de TVA
        /// </summary>
        public decimal TauxTVA { get; set; }

        /// <summary>
        /// Remise en %
        /// </summary>
        public decimal Remise { get; set; }

        /// <summary>
        /// Ventilations de la ligne de commande
        /// </summary>
        public virtual ICollection<CommandeVentilLigne> VentilationLignes { get; set; }

        /// <summary>
        /// Livraisons du Bon de commande sur cette ligne
        /// </summary>
        public virtual ICollection<LivraisonLigne> LivraisonLignes { get; set; }
    }
}
