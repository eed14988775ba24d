namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Informations sur l'environnement d'exécution d'une application (domaine, machine, version).
    /// </summary>
    public class ApplicationInformation : Entity
    {
        /// <summary>
        /// Application concernée
        /// </summary>
        public eCodeApplication CodeApplication { get; set; }

        /// <summary>
        /// Nom du domaine
        /// </summary>
        public string DomaineName { get; set; }

        /// <summary>
        /// Nom de la machine
        /// </summary>
        public string MachineName { get; set; }

        /// <summary>
        /// Version de l'application
        /// </summary>
        public string VersionAplication { get; set; }
    }
}
