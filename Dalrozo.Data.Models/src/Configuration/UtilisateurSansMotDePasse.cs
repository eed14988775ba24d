using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Security.Cryptography;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Licence version 2.10
    /// </summary>
    public class Licence210 : Entity
    {
        /// <summary>
        /// Numéro de version
        /// </summary>
        [Required]
        [StringLength(20)]
        public string VersionNumber { get; set; }
        /// <summary>
        /// Cles de déblocage
        /// </summary>
        public byte[] Key { get; set; }
    }

    /// <summary>
    /// Utilisateur sans ses informations de mot de passe
    /// </summary>
    public class UtilisateurSansMotDePasse : Entity
    {
        /// <summary>
        /// Nom de l'utilisateur
        /// </summary>
        [Required]
        [StringLength(50)]
        public string Name { get; set; }
        /// <summary>
        /// Identifiant de connexion
        /// </summary>
        [Required]
        [StringLength(50)]
        public string Login { get; set; }
        /// <summary>
        /// Code du tiers associé
        /// </summary>
        public int? CodeTiers { get; set; }
    }

    /// <summary>
    /// Utilisateur de l'application
    /// </summary>
    public class Utilisateur : UtilisateurSansMotDePasse
    {
        /// <summary>
        /// Mot de passe
        /// </summary>
        [Required]
        [StringLength(30)]
        public string Password { get; set; }
        /// <summary>
        /// Adresse e-mail
        /// </summary>
        [StringLength(255)]
        public string Email { get; set; }
        /// <summary>
        /// Groupes de l'utilisateur
        /// </summary>
        public virtual ICollection<Groupe> Groupes { get; set; }
        /// <summary>
        /// Mot de passe haché
        /// </summary>
        public byte[] HashedPassword { get; set; }
        /// <summary>
        /// Sel du hachage
        /// </summary>
        public byte[] Salt { get; set; }
    }
}
