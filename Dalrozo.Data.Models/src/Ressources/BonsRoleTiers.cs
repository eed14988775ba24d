using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;
using Newtonsoft.Json;
using System.Xml.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Un/des rôle(s) pour un tiers donné.<br />
    /// Ce WS permet d'éviter une accumulation de LEFT JOINs lors de l'appel à vue_RolesTiers sur [TiersRoles].
    /// </summary>
    public class BonsRoleTiers : Entity 
    {
        /// <summary>
        /// Flattened role row that replaces several joins when roles are read.
        /// </summary>
        public RoleId RoleId { get; set; }

        /// <summary>
        /// Nullable, unlike TiersRole.TiersId, so a row may exist without an attached third party.
        /// </summary>
        public int? TiersId { get; set; }

        /// <summary>
        /// Le tiers possédant le rôle.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tiers Tiers { get; set; }

        /// <summary>
        /// Date de début d'application du rôle pour le Tiers.
        /// </summary>
        public DateTime DateDeDebut { get; set; }

        /// <summary>
        /// Date de fin d'application du rôle pour le Tiers.
        /// </summary>
        public DateTime? DateDeFin { get; set; }

        /// <summary>
        /// Commentaire lié au rôle pour le tiers.
        /// </summary>
        [StringLength(255)]
        public string Commentaire { get; set; }

        /// <summary>
        /// Id du patrimoine.
        /// </summary>
        public int? PatrimoineId { get; set; }

        /// <summary>
        /// Id du contrôle en cours de réalisation.
        /// </summary>
        public int? ControleId { get; set; }

        /// <summary>
        /// Id de la liste de patrimoine.<br />
        /// Lorsque non nul, PatrimoineId n'est pas valué.
        /// </summary>
        public int? ListePatrimoineId { get; set; }
    }
}
