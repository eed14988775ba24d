/*
 * Abstract holder for a characteristic's value, kept in a numeric, text or date field or as a
 * reference to a list entry. GetValue reads the field that matches the requested type. ToString
 * picks the field and its format from the characteristic's TypeValeurCaracteristique, so the
 * Caracteristique navigation must be loaded before formatting.
 */
using System;

using AutoMapper;

using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.DTOs.Odata.Commun
{
    [AutoMapper(typeof(ValeurCaracteristique))]
    public abstract class ValeurCaracteristiqueOdataDTO : DTO
    {
        public int CaracteristiqueId { get; set; }

        public virtual CaracteristiqueOdataDTO Caracteristique { get; set; }

        [Odata("Valeur numérique")]
        public decimal? ValeurNumerique { get; set; }

        [Odata("Valeur texte")]
        public string ValeurTexte { get; set; }

        [Odata("Valeur date")]
        public DateTime? ValeurDate { get; set; }

        public int? CaracteristiqueListeId { get; set; }

        public virtual CaracteristiqueListeOdataDTO CaracteristiqueListe { get; set; }

        /// <summary>
        /// Picks the field from T: DateTime reads ValeurDate, string reads ValeurTexte, and any
        /// other type reads ValeurNumerique, which is then converted with Convert.ChangeType. An
        /// empty field gives default(T). For example, GetValue&lt;int?&gt;() with 2.5 stored
        /// converts to int, rounding halves to even, and returns 2.
        /// </summary>
        public T GetValue<T>()
        {
            var targetType = typeof(T);

            // Nullable types are unwrapped first because ChangeType cannot convert to them; this
            // lets int? and int take the same branch and target.
            if (targetType.IsNullable())
                targetType = Nullable.GetUnderlyingType(targetType);

            var value = targetType == typeof(DateTime)
                ? (object)ValeurDate
                : (targetType == typeof(string)
                    ? (object)ValeurTexte
                    : (object)ValeurNumerique);
            if (value != null)
                return (T)System.Convert.ChangeType(value, targetType);

            return default(T);
        }

        public override string ToString()
        {
            // Caracteristique must not be null here, because its value type is read before any
            // field.
            switch (Caracteristique.TypeValeurCaracteristique)
            {
                case TypeValeurCaracteristique.Date:
                    return ValeurDate.HasValue ? ValeurDate.Value.ToShortDateString() : string.Empty;
                // DateHeure prints the short date followed by the short time.
                case TypeValeurCaracteristique.DateHeure:
                    return ValeurDate.HasValue ? ValeurDate.Value.ToString("g") : string.Empty;
                case TypeValeurCaracteristique.Decimal:
                    return ValeurNumerique.HasValue ? ValeurNumerique.Value.ToString("G") : string.Empty;
                // Convert.ToInt32 rounds to the nearest integer and sends halves to the even one:
                // 3.5 shows "4" and 2.5 shows "2".
                case TypeValeurCaracteristique.Entier:
                    return ValeurNumerique.HasValue ? System.Convert.ToInt32(ValeurNumerique).ToString() : string.Empty;
                case TypeValeurCaracteristique.Montant:
                    return ValeurNumerique.HasValue ? ValeurNumerique.Value.ToString("C") : string.Empty;
                case TypeValeurCaracteristique.Booleen:
                    if (!ValeurNumerique.HasValue)
                        return string.Empty;
                    // The value is cut down to an int first, so only values from 1 up to just
                    // under 2 show Oui; 0, 2 and -1 all show Non.
                    return 1.Equals((int)ValeurNumerique.Value) ? Strings.Oui : Strings.Non;
                case TypeValeurCaracteristique.SelectionMultiple:
                case TypeValeurCaracteristique.Liste:
                case TypeValeurCaracteristique.ListeNumerique:
                case TypeValeurCaracteristique.ListeAlphanumerique:
                case TypeValeurCaracteristique.ListeMultiple:
                case TypeValeurCaracteristique.ListeHierarchique:
                    // The id only guards the lookup; when it is set, the CaracteristiqueListe
                    // navigation must also be loaded.
                    return CaracteristiqueListeId.HasValue && CaracteristiqueListe.Libelle != null ? CaracteristiqueListe.Libelle : string.Empty;
                case TypeValeurCaracteristique.Table:
                    return CaracteristiqueListeId.HasValue && CaracteristiqueListe.Libelle != null ? CaracteristiqueListe.Libelle : string.Empty;
                case TypeValeurCaracteristique.String:
                case TypeValeurCaracteristique.Hyperlien:
                case TypeValeurCaracteristique.SaisieAide:
                case TypeValeurCaracteristique.Adresse:
                    return ValeurTexte ?? string.Empty;
                default:
                    return string.Empty;
            }
        }
    }
}
