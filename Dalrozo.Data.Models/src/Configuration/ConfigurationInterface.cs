using System.Collections.Generic;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Configuration d'une interface (comptable), avec ses paramètres.
    /// </summary>
    public class ConfigurationInterface : Entity
    {
        /// <summary>
        /// Numéro
        /// </summary>
        public string Numero { get; set; }

        /// <summary>
        /// Libellé
        /// </summary>
        public string Libelle { get; set; }

        /// <summary>
        /// Code de l'interface
        /// </summary>
        public string Code { get; set; }

        /// <summary>
        /// Indique si l'interface est active
        /// </summary>
        public bool Active { get; set; }

        /// <summary>
        /// Paramètres de l'interface
        /// </summary>
        public virtual ICollection<ConfigurationInterfaceParametre> Parameters { get; set; }
    }
}
