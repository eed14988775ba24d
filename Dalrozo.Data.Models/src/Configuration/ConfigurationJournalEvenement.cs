namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Configuration d'un journal d'évènements; l'Id est celui de l'évènement journalisé.
    /// </summary>
    public class ConfigurationJournalEvenement : Entity
    {
        /// <summary>
        /// Indique si le journal est actif
        /// </summary>
        public bool Actif { get; set; }

        /// <summary>
        /// Indique si le journal est purgé automatiquement
        /// </summary>
        public bool PurgeAuto { get; set; }
    }
}
