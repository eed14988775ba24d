/*
 * Holds one recorded value of a characteristic at a reading date. The value sits in one of three
 * typed slots, numeric, text or date, or in a list choice, and GetValue reads it back as a
 * requested type.
 */
using AutoMapper;
using System;
using System.Collections.Generic;

namespace Dalrozo.Data.DTOs.Odata.Patrimoine
{
    [AutoMapper(typeof(Dalrozo.Data.Models.Commun.ValeurCaracteristiqueReleve))]
    public class ValeurCaracteristiqueReleveOdataDTO : Dalrozo.Data.DTOs.DTO
    {
        [Odata("Date du relevé")]
        public DateTime? DateReleve { get; set; }

        public int? PatrimoineElementDeclaratifId { get; set; }

        public virtual PatrimoineElementDeclaratifOdataDTO PatrimoineElementDeclaratif { get; set; }

        [Odata("Valeur numérique")]
        public decimal? ValeurNumerique { get; set; }

        [Odata("Valeur texte")]
        public string ValeurTexte { get; set; }

        [Odata("Valeur date")]
        public DateTime? ValeurDate { get; set; }

        /// <summary>
        /// List-type characteristics use CaracteristiqueListe and ValeurCaracteristiqueListeReleves
        /// instead of the three scalar slots.
        /// </summary>
        public int? CaracteristiqueListeId { get; set; }
        
        public virtual ICollection<Commun.ValeurCaracteristiqueListeReleveOdataDTO> ValeurCaracteristiqueListeReleves { get; set; }
        
        public virtual Commun.CaracteristiqueListeOdataDTO CaracteristiqueListe { get; set; }
        
        /// <summary>
        /// Chooses the slot from T once Nullable is stripped: DateTime reads ValeurDate, string
        /// reads ValeurTexte, and any other type reads ValeurNumerique through Convert.ChangeType.
        /// For example GetValue&lt;DateTime?&gt;() reads ValeurDate, and GetValue&lt;int&gt;() on
        /// 12.7 gives 13 because the conversion rounds. An empty slot returns default(T), such as 0
        /// for int or null for string.
        /// </summary>
        public T GetValue<T>()
        {
            var type = typeof(T);
            if (type.IsNullable())
            {
                type = Nullable.GetUnderlyingType(type);
            }
            object value = (type == typeof(DateTime)) ? (object)ValeurDate : (type == typeof(string)) ? ValeurTexte : (object)ValeurNumerique;
            return value != null ? (T)Convert.ChangeType(value, type) : default(T);
        }
    }
}
