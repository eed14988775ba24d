using System;
using System.ComponentModel.DataAnnotations;

using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Models.Baux;

/// <summary>
/// Lease with its start, end and maximum end dates, renewal settings, duration and notice period.
/// </summary>
public class Bail : NumberEntity
{
    /// <summary> Objet </summary>
    public string Objet { get; set; }

    /// <summary> Date de début </summary>
    public DateTime DateDebutBail { get; set; }

    /// <summary> Date de fin </summary>
    public DateTime DateFinBail { get; set; }

    /// <summary> Date de fin max</summary>
    public DateTime? DateFinMaxBail { get; set; }

    /// <summary>
    /// Renewal period and its unit are only meaningful together and when renewal is tacit.
    /// </summary>
    public bool RenouvellementTacite { get; set; }

    public int? PeriodeRenouvellement { get; set; }
    public TypePeriodicite? TypePeriodeRenouvellement { get; set; }

    /// <summary> Etat des travaux</summary>
    public EtatTravaux EtatTravaux { get; set; }

    /// <summary>Durée du Bail</summary>
    public TypePeriodicite TypeDureeBail { get; set; }

    /// <summary>
    /// Counted in units of TypeDureeBail; 3 with a yearly unit means three years.
    /// </summary>
    public int DureeBail { get; set; }

    /// <summary>Préavis</summary>
    public TypePeriodicite TypeDureePreavis { get; set; }

    /// <summary>
    /// Counted in units of TypeDureePreavis.
    /// </summary>
    public int DureePreavis { get; set; }

    public DateTime? DateReceptionPreavis { get; set; }

    /// <summary>Gestionnaire de contrat</summary>
    public int? GestionnaireId { get; set; }
    public Tiers Gestionnaire { get; set; }
}
