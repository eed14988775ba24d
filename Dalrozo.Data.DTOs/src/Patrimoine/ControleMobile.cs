/*
 * Full control record mapped from Controle, which ControleCB also maps from. It tracks a parent
 * control, two periods as strings, a start date and optional end, and the last and next dates and
 * counters.
 */
using Dalrozo.Data.Models.Patrimoine;
using System;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    [AutoMapper(typeof(Controle))]
    public class ControleMobile : DTO
    {
        public int? ControlePereId { get; set; }
        public int PatrimoineId { get; set; }
        public int ModeleControleId { get; set; }
        public string Periodicite1 { get; set; }
        public string Periodicite2 { get; set; }
        public DateTime DateDebut { get; set; }
        public DateTime? DateFin { get; set; }
        public string Observations { get; set; }
        public DateTime? DateDernierControle { get; set; }
        public DateTime? DateProchainControle { get; set; }
        public int? CompteurDernierControle { get; set; }
        public int? CompteurProchainControle { get; set; }
        public int? DernierInterventionControleId { get; set; }

        /// <summary>
        /// The count is an int starting at 0; the maximum is null when unset.
        /// </summary>
        public int NbControlesEffectues { get; set; }
        public int? NbOccurrenceMaxi { get; set; }
        
    }
}
