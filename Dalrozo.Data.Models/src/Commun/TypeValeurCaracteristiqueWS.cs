using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Lookup row naming a value type for web-service exchange; the label is required, at most 50
    /// characters.
    /// </summary>
    public class TypeValeurCaracteristiqueWS : Entity
    {
        [Required]
        [MaxLength(50)]
        public string Libelle { get; set; }
    }
}
