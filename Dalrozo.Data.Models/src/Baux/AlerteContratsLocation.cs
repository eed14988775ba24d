using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;

using Newtonsoft.Json;

using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Baux;

/// <summary>
/// Alert settings for lease contracts. Each day count is nullable; a null value means that alert is
/// not raised.
/// </summary>
public class AlerteContratsLocation : AlerteBase
{
    /// <summary>
    /// Nombre de jours avant la fin du bail pour envoyer une alerte par mail
    /// </summary>
    //Règle pour définir si l'alerte existera ou pas
    public int? NbJoursFinBail { get; set; }

    /// <summary>
    /// Nombre de jours avant la fin du préavis pour envoyer une alerte par mail
    /// </summary>
    //Règle pour définir si l'alerte existera ou pas
    public int? NbJoursFinPreavis { get; set; }

    /// <summary>
    /// Nombre de jours avant la fin du bail pour envoyer une alerte par mail
    /// </summary>
    //Règle pour définir si l'alerte un renouvellement à une alerte
    public int? NbJoursRenouvellement { get; set; }

    /// <summary>
    /// Nombre de jours avant la date de fin maximale pour envoyer une alerte par mail
    /// </summary>
    //Règle pour définir si l'alerte date fin est prise en compte
    public int? NbJoursDateFinMaximale { get; set; }

    /// <summary>
    /// Si désigné, ces tiers voient les travaux createur par Mailatal
    /// </summary>
    public virtual ICollection<Tiers> Gestionnaires { get; set; }
}
