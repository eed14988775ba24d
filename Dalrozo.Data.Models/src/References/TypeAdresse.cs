using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.References
{
    /// <summary>
    /// Type de l'adresse.<br />
    /// </summary>
    public class TypeAdresse : Entity 
    {
        /// <summary>
        /// Tells whether an address type applies to third parties, to assets, or to both.
        /// </summary>
        public string Libelle { get; set; }

        /// <summary>
        /// TypeTiers
        /// </summary>
        public TypeTiers TypeTiers { get; set; }

        /// <summary>
        /// TypePatrimoine
        /// </summary>
        public TypePatrimoine TypePatrimoine { get; set; }

        /// <summary>
        /// Modifiable
        /// </summary>
        public bool Modifiable { get; set; }
    }
}
