using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Catégorie de rôle (utilisateur, imputable, suiveur, assigné, collaborateur, commanditaire).<br />
    /// </summary>
    public class CategorieRoleTiersWS : Entity 
    {
        /// <summary>
        /// Label de la catégorie de rôle.<br />
        /// </summary>
        [Required]
        [MaxLength(50)]
        public string Libelle { get; set; }
    }
}
