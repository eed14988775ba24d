/*
 * Flat reading row for an element characteristic value, with optional list-choice, number, date
 * and text slots, linked by ElementValeurCaracteristiqueId.
 */
using System;

namespace Dalrozo.Data.DTOs.Patrimoine
{
    public class ElementValeurCaracteristiqueReleveDalrozoDb : DTO
    {
        public DateTime? DateReleve { get; set; }
        public int ElementValeurCaracteristiqueId { get; set; }
        public int? CaracteristiqueListeId { get; set; }
        public decimal? ValeurNumerique { get; set; }
        public DateTime? ValeurDate { get; set; }
        public string ValeurTexte { get; set; }

    }
}
