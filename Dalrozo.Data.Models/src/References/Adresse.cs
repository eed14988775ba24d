using System;
using System.ComponentModel.DataAnnotations;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.References
{
    /// <summary>
    /// Adresse lié à un tiers.<br />
    /// </summary>
    /// <remarks>
    /// WS_Adresses | FWS │
    /// Adresses de la base GAIA :
    /// - id-adresse ;
    /// - type_adresse (adresse temporaire principale, adresse patrimoine, adresse insee, adresse de la nécropole, adresse des foyers ruraux et des associations foncières, adresse principale) ;
    /// - ville ;
    /// - code postal ;
    /// - destinataire ou adresse 1 -> UPPER ;
    /// - adresse 1 -> UPPER ;
    /// - adresse 2 -> UPPER ;
    /// - dénomination site ;
    /// - mail.
    /// 
    /// id-adresse | type_adresse | ville | code_postal | destinataire_adresse_1 | adresse_1 | adresse_2 | denomination_site | mail
    /// 
    /// </remarks>
    public class Adresse : Entity 
    {
        /// <summary>
        /// Whole address condensed into one string of up to 4000 characters; it is not derived from
        /// the parts in this class.
        /// </summary>
        [StringLength(4000)]
        public string AdresseResume { get; set; }

        /// <summary>
        /// Type d'adresse
        /// </summary>
        public int CodeTypeAdresse { get; set; }

        /// <summary>
        /// Numero and the lines below are free text with no length limit declared.
        /// </summary>
        public string Numero { get; set; }

        public string Adresse1 { get; set; }

        public string Adresse2 { get; set; }

        public string CodePostal { get; set; }

        public string Ville { get; set; }

        public string Pays { get; set; }

        /// <summary>
        /// Email is stored on the address row, not on the third party, and its format is not
        /// checked here.
        /// </summary>
        public string Email { get; set; }
    }
}
