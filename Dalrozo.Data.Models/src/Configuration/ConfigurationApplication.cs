using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Paramètre de configuration de l'application
    /// </summary>
    public class ConfigurationApplication : Entity, IConfigurationApplication
    {
        /// <summary>
        /// Paramètre correspondant à l'identifiant
        /// </summary>
        public ParametreConfigApplication Parameter
        {
            // The row's Id is the parameter, so Ids must match ParametreConfigApplication values.
            // An Id with no enum member still casts without error and yields an unnamed value.
            get { return (ParametreConfigApplication)Id; }
        }
        /// <summary>
        /// Valeur texte
        /// </summary>
        [StringLength(1000)]
        public string TextValue { get; set; }
        /// <summary>
        /// Valeur booléenne
        /// </summary>
        public bool? BoolValue { get; set; }
        /// <summary>
        /// Valeur entière
        /// </summary>
        public int? IntValue { get; set; }
        /// <summary>
        /// Valeur réelle
        /// </summary>
        public decimal? RealValue { get; set; }
        /// <summary>
        /// Commentaire
        /// </summary>
        [StringLength(100)]
        public string Comment { get; set; }
    }
}
