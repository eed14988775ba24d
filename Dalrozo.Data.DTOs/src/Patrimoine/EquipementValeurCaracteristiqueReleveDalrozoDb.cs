/*
 * Flat reading row for an equipment characteristic value, with optional list-choice, number, date
 * and text slots, linked by EquipementValeurCaracteristiqueId.
 */
using System;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    public class EquipementValeurCaracteristiqueReleveDalrozoDb : DTO
    {
        public DateTime? DateReleve { get; set; }
        public int EquipementValeurCaracteristiqueId { get; set; }
        public int? CaracteristiqueListeId { get; set; }
        public decimal? ValeurNumerique { get; set; }
        public DateTime? ValeurDate { get; set; }
        public string ValeurTexte { get; set; }
    }
}
