/*
 * Tiers type reference row holding only a required label of at most 50 characters.
 */
using System;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Ressources
{
    /// <summary>
    /// Type de tiers.
    /// </summary>
    public class TypeTiersWS : Entity
    {
        [Required]
        [MaxLength(50)]
        public string Libelle { get; set; }
    }
}
