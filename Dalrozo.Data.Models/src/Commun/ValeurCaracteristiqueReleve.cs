/*
 * A dated reading of a characteristic for a PatrimoineElementDeclaratif. It stores its value in
 * decimal, text, date or list fields, with a collection of list-value readings. The navigations to
 * the element and to the list entry are hidden from JSON.
 */
using System;
using System.Collections.Generic;

using Newtonsoft.Json;

using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Models.Commun
{
    public class ValeurCaracteristiqueReleve : Entity
    {
        public DateTime? DateReleve { get; set; }

        public int? PatrimoineElementDeclaratifId { get; set; }

        [JsonIgnore]
        public virtual PatrimoineElementDeclaratif PatrimoineElementDeclaratif { get; set; }

        #region Champs de "Stockage" des valeurs

        public decimal? ValeurNumerique { get; set; }

        public string ValeurTexte { get; set; }

        public DateTime? ValeurDate { get; set; }

        public int? CaracteristiqueListeId { get; set; }
        
        public virtual ICollection<ValeurCaracteristiqueListeReleve> ValeurCaracteristiqueListeReleves { get; set; }
        
        [JsonIgnore]
        public virtual CaracteristiqueListe CaracteristiqueListe { get; set; }

        #endregion

        /// <summary>
        /// Same lookup as ValeurCaracteristique.GetValue: DateTime reads ValeurDate, string reads
        /// ValeurTexte, and any other type reads ValeurNumerique. A null field gives default(T).
        /// </summary>
        public T GetValue<T>()
        {
            var type = typeof(T);
            if (type.IsNullable()) type = Nullable.GetUnderlyingType(type);

            var value = type == typeof(DateTime) ? (object)ValeurDate : type == typeof(string) ? (object)ValeurTexte : (object)ValeurNumerique;

            return value != null ? (T)Convert.ChangeType(value, type) : default;
        }
    }

}
