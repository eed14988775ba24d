using System;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Alerte personnelle d'un utilisateur, répétée selon une périodicité.
    /// </summary>
    public class AlertePersonnelle : Alerte
    {
        /// <summary>
        /// Libellé de l'alerte
        /// </summary>
        public string Libelle { get; set; }

        /// <summary>
        /// Date du dernier contrôle
        /// </summary>
        public DateTime? DateDernierControle { get; set; }

        /// <summary>
        /// Date du prochain contrôle; une alerte sans cette date n'est jamais remontée.
        /// </summary>
        public DateTime? DateProchainControle { get; set; }

        /// <summary>
        /// Identifiant de la périodicité
        /// </summary>
        public int PeriodiciteId { get; set; }

        /// <summary>
        /// Périodicité de l'alerte
        /// </summary>
        public virtual Periodicite Periodicite { get; set; }
    }
}
