using Dalrozo.Data.Models.Commun;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Classe de gestion des lignes du journal des opérations 
    /// </summary>
    public class JournalEvenementLigne : IKey
    {
        /// <summary>
        /// Identifant de ligne
        /// </summary>
        [Key]
        public int Id { get; set; }
        /// <summary>
        /// Identifiant du journal
        /// </summary>
        public int JournalEvenementId { get; set; }
        /// <summary>
        /// Journal des opérations
        /// </summary>
        [JsonIgnore]
        public virtual JournalEvenement JournalEvenement { get; set; }
        /// <summary>
        /// Nom de la colonne
        /// </summary>
        [StringLength(250)]
        public string ColumnName { get; set; }
        /// <summary>
        /// Ancienne valeur
        /// </summary>
        [StringLength(500)]
        public string OldValue { get; set; }
        /// <summary>
        /// Nouvelle valeur
        /// </summary>
        [StringLength(500)]
        public string NewValue { get; set; }
    }

    /// <summary>
    /// Journal des opérations
    /// </summary>
    public class JournalEvenement : Entity
    {
        /// <summary>
        /// Identifiant de l'utilisateur
        /// </summary>
        public int UserId { get; set; }
        /// <summary>
        /// Identifiant de l'action
        /// </summary>
        public int ActionId { get; set; }
        /// <summary>
        /// Nom de la table
        /// </summary>
        [Required]
        [StringLength(250)]
        public string TargetTable { get; set; }
        /// <summary>
        /// Commande
        /// </summary>
        [StringLength(250)]
        public string Command { get; set; }
        /// <summary>
        /// Numéro de bon
        /// </summary>
        [StringLength(50)]
        public string NumeroBon { get; set; }

        /// <summary>
        /// Liste des lignes du journal des opérations
        /// </summary>
        public virtual ICollection<JournalEvenementLigne> Lignes { get; set; }
    }
}
