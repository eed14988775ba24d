using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.Runtime.Serialization;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Rôle joué par un tiers.
    /// </summary>
    public class TiersRole : Entity
    {
        /// <summary>
        /// Roles are dated, so one third party may hold the same RoleId over several periods.
        /// </summary>
        public int TiersId { get; set; }

        /// <summary>
        /// Le tiers possédant le rôle.
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tiers Tiers { get; set; }

        public RoleId RoleId { get; set; }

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
        /// True si le rôle est le rôle principal du tiers, false sinon.
        /// </summary>
        public bool RolePrincipal { get; set; }
    }
}
