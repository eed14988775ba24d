using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.References
{
    /// <summary>
    /// Nature des travaux.<br />
    /// </summary>
    public class NatureDesTravaux : Entity 
    {
        /// <summary>
        /// Libelle
        /// </summary>
        [Required]
        [StringLength(50)]
        public string Libelle { get; set; }

  
        /// <summary>
        /// True si la nature des travaux signifie le renouvellement du parc, false sinon.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        [Required]

        public bool ParcAuto { get; set; }
    }
}
