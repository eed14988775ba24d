using System.Collections.Generic;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Contrats
{
    /// <summary>
    /// Alert settings for maintenance contracts; a null day count means that alert is not raised.
    /// </summary>
    public class AlerteContrats : AlerteBase
    {
        /// <summary>
        /// Nombre de jours avant la fin du contrat pour envoyer une alerte
        /// </summary>
        public int? NbJoursFinContrat { get; set; }

        /// <summary>
        /// Nombre de jours avant la période de dénonciation pour envoyer une alerte
        /// </summary>
        public int? NbJoursDenonciation { get; set; }

        /// <summary>
        /// Nombre de jours avant le renouvellement pour envoyer une alerte
        /// </summary>
        public int? NbJoursRenouvellement { get; set; }

        /// <summary>
        /// Services gestionnaires des contrats suivis
        /// </summary>
        public virtual ICollection<Service> ServicesGestionnaires { get; set; }
    }
}
