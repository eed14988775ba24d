using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// Alert tied to a control, or to every control of a given template.
    /// </summary>
    public class AlerteControle : Alerte
    {
        /// <summary>
        /// Optional: when null, the alert is defined by the template rather than by one control.
        /// </summary>
        public int? ControleId { get; set; }
        public virtual Controle Controle { get; set; }

        /// <summary>
        /// Code du modèle de contrôle pour les alertes de type contrôle. 
        /// </summary>
        public int? ModeleControleId { get; set; }

        /// <summary>
        /// Modèle de contrôle 
        /// </summary>
        public virtual ModeleControle ModeleControle { get; set; }

        /// <summary>
        /// Date du dernier compteur enregistré pour le dernier contrôle effectué. 
        /// </summary>
        public int CompteurAnticipationAlerte { get; set; }
    }
}
