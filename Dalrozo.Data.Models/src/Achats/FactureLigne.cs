using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Ligne de factures
    /// </summary>
    public class FactureLigne:Entity
    {
        /// <summary>
        /// Identificateur de la facture
        /// </summary>
        public int FactureID { get; set; }

        /// <summary>
        /// Clé vers la ligne de commande
        /// </summary>
        public int? IdCommandeLigne { get; set; }

        /// <summary>
        /// Clé vers la ventilation de la ligne de commande
        /// </summary>
        public int? IdVentilationligne { get; set; }

        /// <summary>
        /// Clé vers la ligne de frais
        /// </summary>
        public int? IdFraisLigne { get; set; }

        /// <summary>
        /// Identificateur de la ligne de ventilation du frais de la commande
        /// </summary>
        public int? IdVentilationFraisLigne { get; set; }

        /// <summary>
        /// Quantité facturée
        /// </summary>
        [Required]
        public decimal QuantiteFacturee { get; set; }

        /// <summary>
        /// Remise de la ligne facturée
        /// </summary>
        [Required]
        public decimal RemiseLigneFacture { get; set; }

        /// <summary>
        /// Remise globale de la facture
        /// </summary>
        [Required]
        public decimal RemiseGlobaleFacture { get; set; }

        /// <summary>
        /// Prix HT de la ligne facturée
        /// </summary>
        [Required]
        public decimal PrixHTFacture { get; set; }

        /// <summary>
        /// Taux de TVA de la ligne facturée
        /// </summary>
        [Required]
        public decimal TauxDeTva { get; set; }
    }
}
