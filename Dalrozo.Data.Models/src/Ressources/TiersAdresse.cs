/*
 * Join entity linking a Tiers to an Adresse through their ids; a tiers gathers its links in
 * Tiers.Adresses.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.References;
using Newtonsoft.Json;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Une adresse liée à un tiers.<br />
    /// </summary>
    public class TiersAdresse : Entity
    {
        public int TiersId { get; set; }

        public int AdresseId { get; set; }

        public virtual Adresse Adresse { get; set; }

        /// <summary>
        /// Skipped by JSON and data contracts, so serializing an address link never serializes the
        /// owning tiers.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tiers Tiers { get; set; }
    }
}
