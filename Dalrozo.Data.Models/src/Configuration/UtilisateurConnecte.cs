/*
 * Records one connection of a user from a client application: domain, machine and user names, user
 * identifier, start, optional end and last-activity times, application code and versions, and
 * device maker, model and OS. Text lengths are bounded by data annotations.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Configuration
{
    public class UtilisateurConnecte : Entity
    {
        /// <summary>
        /// Domain and user names are required and capped at 64 characters, while the machine name
        /// is optional.
        /// </summary>
        [Required]
        [StringLength(64)]
        public string DomaineName { get; set; }
        [StringLength(50)]
        public string MachineName { get; set; }
        [Required]
        [StringLength(64)]
        public string UserName { get; set; }
        public int UserId { get; set; }
        /// <summary>
        /// DateDebut and DateEnVie are non-nullable, whereas DateFin may stay null.
        /// </summary>
        public DateTime DateDebut { get; set; }
        public DateTime? DateFin { get; set; }
        public DateTime DateEnVie { get; set; }
        public eCodeApplication CodeApplication { get; set; }
        [StringLength(20)]
        public string VersionAplication { get; set; }
        [StringLength(20)]
        public string VersionServeurWeb { get; set; }
        [StringLength(50)]
        public string Constructeur { get; set; }
        [StringLength(50)]
        public string Modele { get; set; }
        [StringLength(50)]
        public string OS { get; set; }
    }
}
