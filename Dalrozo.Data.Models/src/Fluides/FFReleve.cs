using System;

namespace Dalrozo.Data.Models.Fluides
{
    /// <summary>
    /// Relevé d'un point de comptage de fluides.
    /// </summary>
    public class FFReleve : NumberEntity
    {
        /// <summary>
        /// Identifiant du patrimoine point de comptage
        /// </summary>
        public int PDCPatrimoineId { get; set; }

        /// <summary>
        /// Patrimoine point de comptage
        /// </summary>
        public virtual Patrimoine.Patrimoine PDCPatrimoine { get; set; }

        /// <summary>
        /// Date du relevé
        /// </summary>
        public DateTime DateReleve { get; set; }

        /// <summary>
        /// Contact
        /// </summary>
        public string Contact { get; set; }

        /// <summary>
        /// Observations
        /// </summary>
        public string Observations { get; set; }

        /// <summary>
        /// Date d'import
        /// </summary>
        public DateTime? DateImport { get; set; }

        /// <summary>
        /// Date d'insertion
        /// </summary>
        public DateTime? InsizeTs { get; set; }

        /// <summary>
        /// Numéro unique dans le fichier importé
        /// </summary>
        public string NumeroUnique { get; set; }

        /// <summary>
        /// Code du format du fichier importé
        /// </summary>
        public int? CodeFormatFichier { get; set; }

        /// <summary>
        /// Critère 1
        /// </summary>
        public string Critere1 { get; set; }

        /// <summary>
        /// Critère 2
        /// </summary>
        public string Critere2 { get; set; }

        /// <summary>
        /// Critère 3
        /// </summary>
        public string Critere3 { get; set; }
    }
}
