/*
 * Abstract mobile base for a characteristic value, mapped from ValeurCaracteristique.
 */
using System;
using AutoMapper;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Commun
{
    [AutoMapper(typeof(ValeurCaracteristique))]
    public abstract class ValeurCaracteristiqueMobile : DTO
    {
        public int CaracteristiqueId { get; set; }
        /// <summary>
        /// There are separate nullable slots for number, text, date and list entry, and nothing
        /// here limits how many are set.
        /// </summary>
        public decimal? ValeurNumerique { get; set; }
        /// <summary>
        /// ValeurTexte is virtual, so subclasses can override it.
        /// </summary>
        public virtual string ValeurTexte { get; set; }
        public DateTime? ValeurDate { get; set; }
        public int? CaracteristiqueListeId { get; set; }
    }
}
