/*
 * Declares two persisted models. The first is a migration history row whose key is the string
 * MigrationId itself. The second is a parameter row with an optional patrimony type, optional
 * element, nature and road-type identifiers, a level and five short text values.
 */
using Dalrozo.Data.Models.Patrimoine;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Configuration
{
    public class HistoriqueMigrations
    {
        /// <summary>
        /// This class has no base type, so its only key is this string, limited to 150 characters
        /// and required along with ProductVersion.
        /// </summary>
        [Key]
        [Required]
        [StringLength(150)]
        public string MigrationId { get; set; }
        [Required]
        [StringLength(32)]
        public string ProductVersion { get; set; }
    }

    /// <summary>
    /// Classe de paramétrage pour la voirie Classe1 correspondant à la hiérarchie 
    /// </summary>
    public class SIGParametrage1 : Entity
    {
        public TypePatrimoine? TypePatrimoine { get; set; }

        public int? ElementDeclaratifId { get; set; }

        public int? NaturePatrimoineId { get; set; }

        /// <summary>
        /// Each of the five values is capped at 100 characters by MaxLength and may be left null.
        /// </summary>
        [MaxLength(100)] public string Value1 { get; set; }
        [MaxLength(100)] public string Value2 { get; set; }
        [MaxLength(100)] public string Value3 { get; set; }
        [MaxLength(100)] public string Value4 { get; set; }
        [MaxLength(100)] public string Value5 { get; set; }
        public int? TypeDeVoieId { get; set; }
        public int? Niveau { get; set; }
    }
}
