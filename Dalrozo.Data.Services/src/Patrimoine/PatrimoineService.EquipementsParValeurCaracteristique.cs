/*
 * Finds active equipment records whose characteristic values match up to three pairs of
 * characteristic id and value, with each value given as text. A base query keeps equipment that is
 * not archived, has a type code and has at least one assignment. Each supplied pair then adds its
 * own Where, so an equipment must satisfy every pair. For each pair, the characteristic is looked
 * up among those whose category has TypePatrimoine above zero, and its value type decides how the
 * text is compared: as a parsed date or time, as a numeric range from LireEntier, as a list entry
 * id, or as text. The query runs once at the end, between the Context.Initialize(false) and
 * Context.Initialize(true) calls, and the loaded list is returned wrapped as an IQueryable.
 */
using System;
using Dalrozo.Data;
using Dalrozo.Data.Models;
using Dalrozo.Data.Mappings;
using DTO = Dalrozo.Data.DTOs;
using System.Linq;
using System.Data.Entity;
using System.Data;
using System.Globalization;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Mappings.Common;

namespace Dalrozo.Data.Services.Patrimoine
{
    using System;
    using System.IO;
    using System.Linq;
    using Dalrozo.Data;
    using Dalrozo.Data.DTOs.Patrimoine;
    using Dalrozo.Data.Models;
    using Dalrozo.Data.Models.Ressources;
    using Dalrozo.Data.Models.Patrimoine;
    using Dalrozo.Data.Models.Commun;

    public partial class PatrimoineService : Service<Dalrozo.Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Pair 1 applies whenever its value is non-empty, while pairs 2 and 3 also need a non-null
        /// id. A pair adds no condition if its value is null or empty, or if its id is not found
        /// among the qualifying characteristics. Such a pair widens the result rather than emptying
        /// it. When all three pairs are skipped, every equipment that passes the base filter is
        /// returned.
        /// </summary>
        public IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsActifsByValeurCaracteristique(int caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, int? caracteristiqueId3, string valeurCaracteristique3)
        {
            // Paired with the Initialize(true) call after ToList. Any new query work belongs
            // between the two calls so that it runs under the same setting.
            Context.Initialize(false);
            
            // Deferred query, so nothing is read here and each FirstOrDefault below sends its own
            // lookup. A characteristic whose category TypePatrimoine is zero or less can never be
            // found, so its pair is ignored.
            var caracteristiques = Set<Caracteristique>().AsNoTracking().Where(c => c.CategorieCaracteristique.TypePatrimoine > 0);
            
            // AsNoTracking keeps the loaded entities out of the change tracker. The Include calls
            // load the four collections together with each equipment, because the results are
            // handed back after the query has already run.
            var request = Set<PatrimoineEquipement>().AsNoTracking().Where(p => p.Archivage == false && p.CodeTypeEquipement != null && p.Affectations.Any())
            .Include(e => e.Affectations)
            .Include(e => e.BonsRoleTiers)
            .Include(e => e.Adresses)
            .Include(e => e.Classifications)
            ;
            
            // Reused by all three pairs. Each lookup overwrites it, so after a pair its value only
            // describes that pair.
            Caracteristique caracteristique = null;
            if (!string.IsNullOrEmpty(valeurCaracteristique1))
            {
                // Looks up the id among the filtered characteristics. A null result means this
                // pair adds no condition.
                caracteristique = caracteristiques.FirstOrDefault(c => c.Id == caracteristiqueId1);
                if (caracteristique != null)
                {
                    // The value type decides which stored column is compared: ValeurDate for Date
                    // and Time, ValeurNumerique for the numeric types, CaracteristiqueListeId or
                    // the linked list rows for the list types, and ValeurTexte for the rest.
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                        DateTime date1;
                        // Parsing happens in memory before the query runs, and both the parsed
                        // date and the flag are captured into the expression. The input must be
                        // exactly in the yyyy-MM-dd form.
                        bool date1Valide = DateTime.TryParseExact(valeurCaracteristique1, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date1);
                        // Each filter is an existence test: FirstOrDefault(...) != null holds when
                        // some characteristic row of the equipment has this id and meets the
                        // condition. TruncateTime drops the stored time of day, so any time on the
                        // parsed day matches. If parsing failed, date1Valide is false and the
                        // condition fails for every row, so the result is empty rather than
                        // unfiltered.
                        request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && date1Valide && DbFunctions.TruncateTime(pc.ValeurDate) == date1) != null);
                            break;
                        case TypeValeurCaracteristique.Time:
                            DateTime heure1;
                            // Pair 1 takes a 24-hour HH:mm text in the invariant culture, whereas
                            // pairs 2 and 3 use the current culture's short time pattern instead.
                            bool heure1Valide = DateTime.TryParseExact(valeurCaracteristique1, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out heure1);
                            // Only the hour and minute are compared, so a stored 14:30:45 on any
                            // day matches the input 14:30. Seconds and the date part are ignored.
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && heure1Valide && pc.ValeurDate.Value.Hour == heure1.Hour && pc.ValeurDate.Value.Minute == heure1.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            // The input is not parsed as a number; instead, the text form of the
                            // stored decimal must equal the input string as written.
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Integer:
                        case TypeValeurCaracteristique.IntegerList:
                            // The stored value is rounded to the nearest whole number, with halves
                            // going to the even number, before the compare. So 2.5 compares as
                            // "2", 3.5 as "4" and 2.7 as "3".
                            decimal minListe1, maxListe1;
                            bool pairListe1;
                            // LireEntier turns the text into a lower bound, an upper bound, a flag
                            // for whether the bounds themselves count, and a returned validity
                            // flag. When the validity flag is false, the filter below matches
                            // nothing.
                            bool valideListe1 = LireEntier(valeurCaracteristique1, out minListe1, out maxListe1, out pairListe1);
                            // The bounds are exclusive unless pairListe1 is true, in which case a
                            // stored value equal to minListe1 or maxListe1 also passes. For
                            // example, with bounds 2 and 3, a stored 2.5 passes either way, while
                            // a stored 3 passes only when the flag is true.
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && valideListe1 && (pc.ValeurNumerique > minListe1 || (pairListe1 && pc.ValeurNumerique == minListe1)) && (pc.ValeurNumerique < maxListe1 || (pairListe1 && pc.ValeurNumerique == maxListe1))) != null);
                            break;
                        case TypeValeurCaracteristique.Currency:
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Money:
                            decimal minMonnaie1, maxMonnaie1;
                            bool pairMonnaie1;
                            // Money uses the same LireEntier range test as Integer, whereas
                            // Currency above uses the plain text comparison of Decimal.
                            bool valideMonnaie1 = LireEntier(valeurCaracteristique1, out minMonnaie1, out maxMonnaie1, out pairMonnaie1);
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && valideMonnaie1 && (pc.ValeurNumerique > minMonnaie1 || (pairMonnaie1 && pc.ValeurNumerique == minMonnaie1)) && (pc.ValeurNumerique < maxMonnaie1 || (pairMonnaie1 && pc.ValeurNumerique == maxMonnaie1))) != null);
                            break;
                        case TypeValeurCaracteristique.Pourcentage:
                        case TypeValeurCaracteristique.ListeSimple:
                        case TypeValeurCaracteristique.ADGIntervalleMois:
                        case TypeValeurCaracteristique.ADGIntervalleJours:
                        case TypeValeurCaracteristique.ADGIntervalleMinutes:
                        case TypeValeurCaracteristique.ADGIntervalleHeures:
                            // These single-choice types store the chosen entry id in
                            // CaracteristiqueListeId, so the input is compared with the text of
                            // that id. For example, the input 42 matches a row whose
                            // CaracteristiqueListeId is 42.
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Liste:
                            // Multi-choice: the equipment matches when any linked
                            // EquipementValeurCaracteristiqueListes row of this characteristic
                            // carries the given entry id.
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.EquipementValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Unknown:
                        case TypeValeurCaracteristique.String:
                        case TypeValeurCaracteristique.Email:
                        case TypeValeurCaracteristique.File:
                        case TypeValeurCaracteristique.Picture:
                            // Pair 1 upper-cases both sides, so this text compare ignores case,
                            // while pairs 2 and 3 compare ValeurTexte without that conversion.
                            // Stored text that is null or empty never matches.
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && !String.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte.ToUpper() == valeurCaracteristique1.ToUpper()) != null);
                            break;
                        default:
                            request = null;
                            break;
                    }
                }
            }
            
            // Pair 2 mirrors pair 1 except for the Time parsing and the text comparison. It adds a
            // further Where, so an equipment must satisfy both pairs, possibly through two
            // different characteristic rows.
            if (caracteristiqueId2 != null && !String.IsNullOrEmpty(valeurCaracteristique2))
            {
                caracteristique = caracteristiques.FirstOrDefault(c => c.Id == caracteristiqueId2);
                if (caracteristique != null)
                {
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            DateTime date2;
                            bool date2Valide = DateTime.TryParseExact(valeurCaracteristique2, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date2);
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && date2Valide && DbFunctions.TruncateTime(pc.ValeurDate) == date2) != null);
                            break;
                        case TypeValeurCaracteristique.Time:
                            DateTime heure2;
                            // The text is parsed with the current culture's short time pattern,
                            // and the parsed value must format back to the exact input through
                            // ToShortTimeString. Input with different padding or separators
                            // therefore fails, and the filter then matches nothing.
                            bool heure2Valide = DateTime.TryParseExact(valeurCaracteristique2, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out heure2) && heure2.ToShortTimeString() == valeurCaracteristique2;
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && heure2Valide && pc.ValeurDate.Value.Hour == heure2.Hour && pc.ValeurDate.Value.Minute == heure2.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Integer:
                        case TypeValeurCaracteristique.IntegerList:
                            decimal minListe2, maxListe2;
                            bool pairListe2;
                            bool valideListe2 = LireEntier(valeurCaracteristique2, out minListe2, out maxListe2, out pairListe2);
                            // Same range test as pair 1, using this pair's own bounds and flags.
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && valideListe2 && (pc.ValeurNumerique > minListe2 || (pairListe2 && pc.ValeurNumerique == minListe2)) && (pc.ValeurNumerique < maxListe2 || (pairListe2 && pc.ValeurNumerique == maxListe2))) != null);
                            break;
                        case TypeValeurCaracteristique.Currency:
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Money:
                            decimal minMonnaie2, maxMonnaie2;
                            bool pairMonnaie2;
                            bool valideMonnaie2 = LireEntier(valeurCaracteristique2, out minMonnaie2, out maxMonnaie2, out pairMonnaie2);
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && valideMonnaie2 && (pc.ValeurNumerique > minMonnaie2 || (pairMonnaie2 && pc.ValeurNumerique == minMonnaie2)) && (pc.ValeurNumerique < maxMonnaie2 || (pairMonnaie2 && pc.ValeurNumerique == maxMonnaie2))) != null);
                            break;
                        case TypeValeurCaracteristique.Pourcentage:
                        case TypeValeurCaracteristique.ListeSimple:
                        case TypeValeurCaracteristique.ADGIntervalleMois:
                        case TypeValeurCaracteristique.ADGIntervalleJours:
                        case TypeValeurCaracteristique.ADGIntervalleMinutes:
                        case TypeValeurCaracteristique.ADGIntervalleHeures:
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Liste:
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.EquipementValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Unknown:
                        case TypeValeurCaracteristique.String:
                        case TypeValeurCaracteristique.Email:
                        case TypeValeurCaracteristique.File:
                        case TypeValeurCaracteristique.Picture:
                            // Compared as written, without the upper-casing used for pair 1.
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && !String.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique2) != null);
                            break;
                        default:
                            request = null;
                            break;
                    }
                }
            }
            
            // Pair 3 repeats the rules of pair 2 with its own locals. Each pair needs separate
            // variable names because the lambdas capture them into the query.
            if (caracteristiqueId3 != null && !String.IsNullOrEmpty(valeurCaracteristique3))
            {
                caracteristique = caracteristiques.FirstOrDefault(c => c.Id == caracteristiqueId3);
                if (caracteristique != null)
                {
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            DateTime date3;
                            bool date3Valide = DateTime.TryParseExact(valeurCaracteristique3, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date3);
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurDate != null && date3Valide && DbFunctions.TruncateTime(pc.ValeurDate) == date3) != null);
                            break;
                        case TypeValeurCaracteristique.Time:
                            DateTime heure3;
                            bool heure3Valide = DateTime.TryParseExact(valeurCaracteristique3, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out heure3) && heure3.ToShortTimeString() == valeurCaracteristique3;
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurDate != null && heure3Valide && pc.ValeurDate.Value.Hour == heure3.Hour && pc.ValeurDate.Value.Minute == heure3.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Integer:
                        case TypeValeurCaracteristique.IntegerList:
                            decimal minListe3, maxListe3;
                            bool pairListe3;
                            bool valideListe3 = LireEntier(valeurCaracteristique3, out minListe3, out maxListe3, out pairListe3);
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && valideListe3 && (pc.ValeurNumerique > minListe3 || (pairListe3 && pc.ValeurNumerique == minListe3)) && (pc.ValeurNumerique < maxListe3 || (pairListe3 && pc.ValeurNumerique == maxListe3))) != null);
                            break;
                        case TypeValeurCaracteristique.Currency:
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Money:
                            decimal minMonnaie3, maxMonnaie3;
                            bool pairMonnaie3;
                            bool valideMonnaie3 = LireEntier(valeurCaracteristique3, out minMonnaie3, out maxMonnaie3, out pairMonnaie3);
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && valideMonnaie3 && (pc.ValeurNumerique > minMonnaie3 || (pairMonnaie3 && pc.ValeurNumerique == minMonnaie3)) && (pc.ValeurNumerique < maxMonnaie3 || (pairMonnaie3 && pc.ValeurNumerique == maxMonnaie3))) != null);
                            break;
                        case TypeValeurCaracteristique.Pourcentage:
                        case TypeValeurCaracteristique.ListeSimple:
                        case TypeValeurCaracteristique.ADGIntervalleMois:
                        case TypeValeurCaracteristique.ADGIntervalleJours:
                        case TypeValeurCaracteristique.ADGIntervalleMinutes:
                        case TypeValeurCaracteristique.ADGIntervalleHeures:
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Liste:
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.EquipementValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique3) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Unknown:
                        case TypeValeurCaracteristique.String:
                        case TypeValeurCaracteristique.Email:
                        case TypeValeurCaracteristique.File:
                        case TypeValeurCaracteristique.Picture:
                            request = request.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && !String.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique3) != null);
                            break;
                        default:
                            request = null;
                            break;
                    }
                }
            }
            
            // ToList runs the combined query once and loads the results with their included
            // collections. AsQueryable only wraps the in-memory list, so any further Where or
            // Select that a caller adds runs in memory, not in the database.
            IQueryable<PatrimoineEquipement> etab = request.ToList().AsQueryable();
            
            // The setting is restored only after the results are loaded, because a deferred query
            // returned before ToList would run after this call.
            Context.Initialize(true);
            
            return etab;
        }
    }
}
