using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalrozo.Data.Models.Patrimoine
{
    /// <summary>
    /// A periodic control of one asset using one template. It records the last and next occurrence
    /// by date and by counter.
    /// </summary>
    public class Controle : Entity
    {
        /// <summary>
        /// Identifiant du contrôle pere auquel est rattaché le controle, il prend Null si c'est lui meme le contrôle pere
        /// </summary>
        public int? ControlePereId { get; set; }

        /// <summary>
        /// Patrimoine 
        /// </summary>
        [Required]
        public int PatrimoineId { get; set; }
        public virtual Patrimoine Patrimoine { get; set; }

        /// <summary>
        /// Modèle de contrôle
        /// </summary>
        [Required]
        public int ModeleControleId { get; set; }
        public virtual ModeleControle ModeleControle { get; set; }

        /// <summary>
        /// Periodicite 1
        /// </summary>
        public int? Periodicite1Id { get; set; }
        public virtual Periodicite Periodicite1 { get; set; }

        /// <summary>
        /// Periodicite 2
        /// </summary>
        public int? Periodicite2Id { get; set; }
        public virtual Periodicite Periodicite2 { get; set; }

        /// <summary>
        /// Indique s'il faut plannifier une alerte pour le prochain controle
        /// </summary>
        [Required]
        public bool Alertable { get; set; }

        /// <summary>
        /// Date du début du contrôle
        /// </summary>
        [Required]
        public DateTime DateDebut { get; set; }

        /// <summary>
        /// Date de fin du contrôle (null si aucune date de fin programmée)
        /// </summary>
        public DateTime? DateFin { get; set; }

        /// <summary>
        /// Observations complémentaires sur ce point
        /// </summary>
        public string Observations { get; set; }

        /// <summary>
        /// Date du dernier contrôle effectué (null si aucun controle n'a eu lieu)
        /// </summary>
        public DateTime? DateDernierControle { get; set; }

        /// <summary>
        /// Date du prochain contrôle prévu selon le periodicité appliqué (null si aucune periodicite saisie)
        /// </summary>
        public DateTime? DateProchainControle { get; set; }

        /// <summary>
        /// Compteur du dernier contrôle
        /// </summary>
        public int? CompteurDernierControle { get; set; }

        /// <summary>
        /// Compteur du prochain contrôle, valeur calculée à partir du dernier compteur de controle et du périodicité
        /// </summary>
        public int? CompteurProchainControle { get; set; }

        /// <summary>
        /// Dernière intervention de controle sur ce controle
        /// </summary>
        public int? DernierInterventionControleId { get; set; }

        /// <summary>
        /// Nombre de jours avant l'achèvement du dernier contrôle à partir duquel l'alerte de notification est envoyé au tiers paramétré.
        /// </summary>
        [Required]
        public int NbJourAnticipationAlerte { get; set; }

        /// <summary>
        /// Compteur du Dernier contrôle
        /// </summary>
        [Required]
        public int CompteurAnticipationAlerte { get; set; }

        /// <summary>
        /// Nombre d’occurrences maximum des notifications du point de contrôles"
        /// </summary>
        public int? NbOccurrenceMaxi { get; set; }

        /// <summary>
        /// Nombre de contrôles effectués (Pour rappel > nbOccurenceMaxi -> alertes arrêtées)
        /// </summary>
        [Required]
        public int NbControlesEffectues { get; set; }
    }
}
