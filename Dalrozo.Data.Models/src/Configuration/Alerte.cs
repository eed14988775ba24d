namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Alert that can be switched off and is raised a number of days before its due date.
    /// </summary>
    public abstract class Alerte : AlerteBase
    {
        /// <summary>
        /// Nombre de jours d'anticipation de l'alerte
        /// </summary>
        public int NbJoursAnticipationAlerte { get; set; }

        /// <summary>
        /// Indique si l'alerte est active
        /// </summary>
        public bool Actif { get; set; }
    }
}
