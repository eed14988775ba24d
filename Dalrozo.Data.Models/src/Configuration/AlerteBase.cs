namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Base of every user alert setting: the user the alert belongs to.
    /// </summary>
    public abstract class AlerteBase : Entity
    {
        /// <summary>
        /// Identifiant de l'utilisateur destinataire de l'alerte
        /// </summary>
        public int UtilisateurId { get; set; }

        /// <summary>
        /// Utilisateur destinataire de l'alerte
        /// </summary>
        public virtual Utilisateur Utilisateur { get; set; }
    }
}
