using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Paramètre de configuration propre à un utilisateur
    /// </summary>
    public class ConfigurationUtilisateur : TimeStampedEntity
    {
        /// <summary>
        /// Paramètre correspondant au code
        /// </summary>
        public ParametreConfigUtilisateur Parameter
        {
            // CodeParametre is cast directly. A code with no matching ParametreConfigUtilisateur
            // member gives an unnamed enum value and no error.
            get { return (ParametreConfigUtilisateur)CodeParametre; }
        }
        /// <summary>
        /// Code du paramètre
        /// </summary>
        public int CodeParametre { get; set; }
        /// <summary>
        /// Code de l'utilisateur
        /// </summary>
        public int CodeUtilisateur { get; set; }
        /// <summary>
        /// Valeur texte
        /// </summary>
        [StringLength(255)]
        public string TextValue { get; set; }
        /// <summary>
        /// Valeur booléenne
        /// </summary>
        public bool? BoolValue { get; set; }
        /// <summary>
        /// Valeur entière
        /// </summary>
        public int? IntValue { get; set; }
    }
}
