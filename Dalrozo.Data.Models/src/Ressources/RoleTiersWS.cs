using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Un rôle pouvant être joué par un tiers.<br />
    /// </summary>
    public class RoleTiersWS : Entity 
    {
        /// <summary>
        /// Id de la catégorie pour le regroupement des roles dans l'UI.<br />
        /// </summary>
        [Required]
        public int CategorieRoleTiersId { get; set; }

        /// <summary>
        /// Label du rôle.<br />
        /// </summary>
        [Required]
        [MaxLength(100)]
        public string Libelle { get; set; }

        /// <summary>
        /// Masque du type de tiers pouvant recevoir ce rôle.<br />
        /// </summary>
        [Required]
        public int MasqTypeTiers { get; set; }

        /// <summary>
        /// Masque du type de patrimoine pouvant recevoir ce rôle.<br />
        /// </summary>
        [Required]
        public int MasqTypePatrimoine { get; set; }
    }
}
