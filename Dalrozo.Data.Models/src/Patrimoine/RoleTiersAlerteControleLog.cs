/*
 * Record of one notification for a control. The alert rule, the control and the recipient tiers
 * are required keys, along with the notification date and a success flag. The remaining fields
 * store the model label, patrimony numbers and text, service, recipient text and email as plain
 * values rather than navigation properties.
 */
using Dalrozo.Data.Models.Ressources;
using Newtonsoft.Json;
using System;
using System.ComponentModel.DataAnnotations;

namespace Dalrozo.Data.Models.Patrimoine
{
    public class RoleTiersAlerteControleLog : Entity
    {
        [Required]
        public int RoleTiersAlerteControleId { get; set; }
        public virtual RoleTiersAlerteControle RoleTiersAlerteControle { get; set; }

        [Required]
        public int ControleId { get; set; }
        [JsonIgnore]
        public virtual Controle Controle { get; set; }

        [Required]
        public int TiersId { get; set; }
        [JsonIgnore]
        public virtual Tiers Tiers { get; set; }

        /// <summary>
        /// Only the notification date is required; the counter and control dates are nullable, like
        /// their counterparts on Controle.
        /// </summary>
        [Required]
        public DateTime DateNotification { get; set; }
        public int? CompteurNotification { get; set; }
        public DateTime? DateProchainControle { get; set; }
        public int? CompteurProchainControle { get; set; }
        public string Observations { get; set; }
        public string Email { get; set; }
        public string LibelleModeleControle { get; set; }
        public string PatrimoineCompleteText { get; set; }
        public string PatrimoineNumeroPatrimoine1 { get; set; }
        public string PatrimoineNumeroPatrimoine2 { get; set; }
        public string PatrimoineNumeroPatrimoine3 { get; set; }
        public string ServiceAffectation { get; set; }
        public string TiersCompleteText { get; set; }
        public bool PatrimoineIsElement { get; set; }
        public DateTime? DateDeDernierControle { get; set; }
        public bool Success { get; set; }
    }
}
