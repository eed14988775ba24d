using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Achats;

/// <summary>
/// Alert settings for a contract; a null day count means no advance notice is sent.
/// </summary>
public class AlerteMarche : AlerteBase
{
    /// <summary>
    /// Nombre de jours avant l'échéance prévisionnelle pour envoyer un mail d'alerte
    /// </summary>
    public int? NbJoursAnticipationAlerte { get; set; }

    /// <summary>
    /// Services gestionnaires du marché
    /// </summary>
    public virtual ICollection<Service> ServicesGestionnaires { get; set; }
}
