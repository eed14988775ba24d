namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Paramètres de configuration génériques, typés ParametreConfigApplication pour être lus par les mêmes méthodes.
    /// </summary>
    public static class ParametreConfigApplicationsGeneriques
    {
        /// <summary>
        /// URL du site distant (plateforme web V6), même clé que V6_UrlServeur.
        /// </summary>
        public const ParametreConfigApplication SITE_REMOTE = ParametreConfigApplication.V6_UrlServeur;

        /// <summary>
        /// Clé du site distant, utilisée pour construire la clé d'API. Numéro de clé supposé, à
        /// vérifier dans la table des paramètres de l'application.
        /// </summary>
        public const ParametreConfigApplication SITE_REMOTE_KEY = (ParametreConfigApplication)737;
    }
}
