/*
 * Ties a user to a tiers for one patrimoine type. The user and the tiers are each held both as a
 * foreign-key id and as a virtual navigation property.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Gestion des alertes pour les contrôles liées aux Tiers.<br />
    /// </summary>
    public class AlerteControleTiers : Entity 
    {
        public int UserId
        {
            get; set;
        }

        public virtual Utilisateur User { get; set; }

        public int TiersId { get; set; }

        public virtual Tiers Tiers { get; set; }

        /// <summary>
        /// Unlike the user and the tiers, this is held only as an id, with no navigation property.
        /// </summary>
        public int TypePatrimoineId { get; set; }
    }
}
