/*
 * Abstract storage for one characteristic value, kept in a decimal, text, date or list-entry
 * field. GetValue reads it back by target type. ToString formats it for display according to the
 * owning Caracteristique's value type.
 */
using System;

namespace Dalrozo.Data.Models.Commun;

public abstract class ValeurCaracteristique : Entity
{
    public int CaracteristiqueId { get; set; }
    
    public virtual Caracteristique Caracteristique { get; set; }
    
    #region Champs de "Stockage" des valeurs
    
    public decimal? ValeurNumerique { get; set; }

    public string ValeurTexte { get; set; }

    public DateTime? ValeurDate { get; set; }
    
    public int? CaracteristiqueListeId { get; set; }
    public virtual CaracteristiqueListe CaracteristiqueListe { get; set; }
    
    #endregion

    public T GetValue<T>()
    {
        var type = typeof(T);
        // Unwraps Nullable, so GetValue<int?> and GetValue<int> both convert to int.
        if (type.IsNullable()) type = Nullable.GetUnderlyingType(type);
        // DateTime reads ValeurDate and string reads ValeurTexte. Every other type reads
        // ValeurNumerique, so int, bool or double all come from the decimal field.
        var value = type == typeof(DateTime) ? (object)ValeurDate : type == typeof(string) ? (object)ValeurTexte : (object)ValeurNumerique;
        // A null field yields default(T), e.g. null for int? or 0 for int. Otherwise
        // Convert.ChangeType converts to the unwrapped type, so a ValeurNumerique of 3.7 read as
        // int gives 4, because decimal-to-int conversion rounds.
        return value != null ? (T)Convert.ChangeType(value, type) : default;
    }
    
    public override string ToString()
    {
        // Dereferences Caracteristique, so it must be loaded before calling.
        switch (this.Caracteristique.TypeValeurCaracteristique)
        {
            case TypeValeurCaracteristique.Date:
                return ValeurDate != null ? ValeurDate.Value.ToShortDateString() : string.Empty;

            case TypeValeurCaracteristique.Heure:
                return ValeurDate != null ? ValeurDate.Value.ToShortTimeString() : string.Empty;

            case TypeValeurCaracteristique.Decimal:
                return ValeurNumerique != null ? ValeurNumerique.Value.ToString("G") : string.Empty;

            case TypeValeurCaracteristique.Entier:
                // Convert.ToInt32 rounds to nearest, ties to even, so 2.5 prints as 2 and 3.5 as
                // 4.
                return ValeurNumerique != null ? Convert.ToInt32(ValeurNumerique).ToString() : string.Empty;

            case TypeValeurCaracteristique.Monetaire:
                return ValeurNumerique != null ? ValeurNumerique.Value.ToString("C") : string.Empty;

            case TypeValeurCaracteristique.OuiNon:
                // Gives Oui only when the value truncates to 1; for example, 1.9 gives Oui, while
                // 2 or null give Non.
                return ValeurNumerique == null || !1.Equals((int)ValeurNumerique.Value) ? Strings.Non : Strings.Oui;

            case TypeValeurCaracteristique.Liste:
            case TypeValeurCaracteristique.ListeLiee:
            case TypeValeurCaracteristique.ListeGenre:
            case TypeValeurCaracteristique.ListeLieeEspece:
            case TypeValeurCaracteristique.ListeLieeVariete:
            case TypeValeurCaracteristique.ListeLieeCultivar:
                return CaracteristiqueListeId.HasValue && CaracteristiqueListe is not null &&
                    CaracteristiqueListe.Libelle is not null
                    ? CaracteristiqueListe.Libelle
                    : string.Empty;

            case TypeValeurCaracteristique.ListeAChoixMultiple:
                return CaracteristiqueListeId.HasValue && CaracteristiqueListe is not null &&
                    CaracteristiqueListe.Libelle is not null
                    ? CaracteristiqueListe.Libelle
                    : string.Empty;

            case TypeValeurCaracteristique.Alphanumerique:
            case TypeValeurCaracteristique.PieceJointe:
            case TypeValeurCaracteristique.Hyperlien:
            case TypeValeurCaracteristique.EMail:
                return ValeurTexte ?? string.Empty;
            default:
                return ValeurTexte ?? string.Empty;
        }
    }
}
