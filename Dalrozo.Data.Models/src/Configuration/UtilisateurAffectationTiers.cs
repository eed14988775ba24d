using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Stockage des tiers affectés particulièrement à un utilisateur
    /// </summary>
    public class UtilisateurAffectationTiers : TimeStampedEntity
    {
        /// <summary>
        /// Identifiant de l'utilisateur
        /// </summary>
        public int UtilisateurId { get; set; }
        /// <summary>
        /// Utilisateur associé aux tiers
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public Utilisateur Utilisateur { get; set; }
        /// <summary>
        /// Identifiant du tiers
        /// </summary>
        public int TiersId { get; set; }
        /// <summary>
        /// Tiers associé à l'utilisateur
        /// </summary>
        [JsonIgnore]
        [IgnoreDataMember]
        public virtual Tiers Tiers { get; set; }
        /// <summary>
        /// Identifiant du rôle occupé par le tiers
        /// </summary>
        public RoleId RoleId { get; set; }
    }

    /// <summary>
    /// Stockage des affectations particulières à un utilisateur
    /// </summary>
    public abstract class UtilisateurAffectationBase : TimeStampedEntity
    {
        /// <summary>
        /// Identifiant de l'utilisateur
        /// </summary>
        public int UtilisateurId { get; set; }
        /// <summary>
        /// Identifiant de l'affectation
        /// </summary>
        public int Id { get; set; }
    }

    /// <summary>
    /// Affectation de type de patrimoine à un utilisateur
    /// </summary>
    public class UtilisateurAffectationTypePatrimoine : Entity
    {
        /// <summary>
        /// Identifiant de l'utilisateur
        /// </summary>
        public int UtilisateurId { get; set; }
        /// <summary>
        /// Type de patrimoine
        /// </summary>
        public TypePatrimoine TypePatrimoine { get; set; }
        /// <summary>
        /// Identifiant de la collectivité(si nulle, pas de collectivité est affecté)
        /// </summary>
        public int? CollectiviteId { get; set; }
        /// <summary>
        /// Indique si le type ne comporte pas de collectivité
        /// </summary>
        public bool SansCollectivite { get; set; }
    }

    /// <summary>
    /// Affectation des droits sur une collectivité à un utilisateur
    /// </summary>
    public class UtilisateurCollectivite : UtilisateurAffectationBase
    {

    }
}
