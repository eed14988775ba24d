using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Xml.Serialization;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.References
{
    /// <summary>
    /// Nature des activités.<br />
    /// </summary>
    /// <remarks>
    /// │WS_NatureActivite│FWS                                                                                                                                                        │
    /// z_code-ra;nom-ra;code-ra-pere;numero;type-principal;type-facultatif;ordre;archive;demande-uniquement
    /// </remarks>
    public class NatureActivite : Entity 
    {
        /// <summary>
        /// Libelle
        /// </summary>
        [Required]
        [StringLength(50)]
        public string Libelle { get; set; }

        /// <summary>
        /// Libelle complet
        /// </summary>
        [Required]
        [StringLength(100)]
        public string LibelleComplet { get; set; }

        /// <summary>
        /// Numéro
        /// </summary>
        [StringLength(20)]
        public string Numero { get; set; }

        /// <summary>
        /// Nature d'activité parent
        /// </summary>
        public int? NatureDActivitePereId { get; set; }

        /// <summary>
        /// True si la nature est autorisée, false sinon.
        /// </summary>
        [IgnoreDataMember]
        public bool Autorise { get; set; } = true;

        /// <summary>
        /// True si la nature est archivée, false sinon.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        [Required]
        public bool Archive { get; set; }

        /// <summary>
        /// True si la nature est autorisé uniquement pour les demandes, false sinon.
        /// </summary>
        [JsonIgnore]
        [XmlIgnore]
        [Required]
        public bool RequestOnly { get; set; }
    }

  
}
