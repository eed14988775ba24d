using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Paramètre d'une configuration d'interface; il remplace le paramètre de l'application de même code.
    /// </summary>
    public class ConfigurationInterfaceParametre : TimeStampedEntity, IConfigurationApplication
    {
        /// <summary>
        /// Identifiant de la configuration d'interface
        /// </summary>
        public int ConfigurationInterfaceId { get; set; }

        /// <summary>
        /// Code du paramètre, valeur de ParametreConfigApplication
        /// </summary>
        public int CodeParameter { get; set; }

        /// <summary>
        /// Paramètre correspondant au code
        /// </summary>
        public ParametreConfigApplication Parameter
        {
            get { return (ParametreConfigApplication)CodeParameter; }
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
