/*
 * Finds the non-archived declarative elements whose stored characteristic values match up to three
 * criteria, each given as a characteristic id and a value written as text. The query method starts
 * from all non-archived elements. For each criterion it looks up the characteristic among those
 * whose category is typed for declarative elements, then adds one Where chosen by that
 * characteristic's value type, so the criteria combine with AND. Two private helpers turn the
 * caller's text into a date or time, or into the range of stored numbers that round to a given
 * whole number. The query runs once at the end, between Context.Initialize(false) and
 * Context.Initialize(true), and the caller receives the loaded results.
 */
using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
    {

        /// <summary>
        /// Returns the elements that match every criterion that is given. The first criterion
        /// applies whenever its value text is non-empty; the second and third also need their id.
        /// If a criterion's id names no characteristic of the declarative-elements category, that
        /// criterion is skipped and filters nothing. If the characteristic's value type is not
        /// handled below, the result is empty. The query is materialised before returning, so any
        /// filters the caller adds later run in memory.
        /// </summary>
        public IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsActifsByValeurCaracteristique(
            int caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2,
            string valeurCaracteristique2, int? caracteristiqueId3, string valeurCaracteristique3)
        {
            // Called with false before any query and with true after the results are loaded at the
            // end. The database query must run between the two calls, which is why the ToList
            // comes before the second call.
            Context.Initialize(false);
            // Starting set: non-archived elements, read without change tracking, with their
            // Affectations and BonsRoleTiers loaded alongside so the returned objects carry them.
            // Each criterion below narrows this query further.
            var ancienElements = Set<ElementDeclaratifPatrimoine>().AsNoTracking().Where(ed => ed.Archivage == false)
                .Include(ed => ed.Affectations)
                .Include(e => e.BonsRoleTiers);
            // Only characteristics in categories typed for declarative elements are candidates.
            // This stays a query, so each FirstOrDefault lookup below is a separate database round
            // trip.
            var caracteristiques = Set<Caracteristique>()
                .Where(c => c.CategorieCaracteristique.TypePatrimoine == TypePatrimoine.Elements_declaratifs).AsNoTracking();

            // Shared by all three criteria; each block overwrites it before reading it.
            Caracteristique caracteristique = null;

            // The first id is not nullable, so only a null or empty value text turns this
            // criterion off.
            if (!string.IsNullOrEmpty(valeurCaracteristique1))
            {
                decimal min1, max1;
                bool pair1;
                // The text is parsed as a whole number before the value type is known. Only the
                // Entier, CFA and euro cases use the result; the other cases ignore it.
                var entier1 = LireEntier(valeurCaracteristique1, out min1, out max1, out pair1);
                // When the id is unknown the switch is skipped, and this criterion leaves the
                // element set unfiltered.
                caracteristique = caracteristiques.FirstOrDefault(c => c.Id == caracteristiqueId1);
                if (caracteristique != null)
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            // The text is read as a yyyy-MM-dd date and compared with the date part.
                            // The caller must send the date in exactly that form, with zero-padded
                            // month and day; the time of day is ignored.
                            var date1 = LireDate(valeurCaracteristique1, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                            // FirstOrDefault(...) != null works as an existence test: an element
                            // passes when at least one of its characteristic values for this id
                            // meets the condition. If the text did not parse, date1 is null and
                            // cannot equal the non-null truncated stored date, so no element
                            // passes.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                                           pc.CaracteristiqueId == caracteristiqueId1 &&
                                                                           pc.ValeurDate != null &&
                                                                           DbFunctions.TruncateTime(pc.ValeurDate) == date1) !=
                                                                       null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            // The first criterion reads the time as HH:mm in the invariant
                            // culture, for example "14:30". Only the TimeOfDay of the parsed value
                            // is used, never its date part.
                            var heure1 = LireDate(valeurCaracteristique1, "HH:mm", CultureInfo.InvariantCulture);
                            var temps1 = heure1.HasValue ? heure1.Value.TimeOfDay : (TimeSpan?)null;
                            // Stored seconds are dropped by rebuilding the time from hour and
                            // minute, so a stored 14:30:45 becomes 14:30:00 and matches "14:30".
                            // Text that does not parse leaves temps1 null, and nothing matches.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                                           pc.CaracteristiqueId == caracteristiqueId1 &&
                                                                           pc.ValeurDate != null &&
                                                                           DbFunctions.CreateTime(pc.ValeurDate.Value.Hour, pc.ValeurDate.Value.Minute, 0) == temps1) !=
                                                                       null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            // Compared as text, not as a number, so the caller's text must equal
                            // the stored number's text form character for character. An equal
                            // number written with other trailing zeros does not match.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                                           pc.CaracteristiqueId == caracteristiqueId1 &&
                                                                           pc.ValeurNumerique != null &&
                                                                           pc.ValeurNumerique.Value.ToString() ==
                                                                           valeurCaracteristique1) != null);
                            break;
                        // CFA and euro amounts share the rounding-range test rather than the exact
                        // text test used for decimals and dollars.
                        case TypeValeurCaracteristique.MonnaieCFA:
                        case TypeValeurCaracteristique.MonnaieEuro:
                            // Matches stored amounts that round to the given whole number, using
                            // LireEntier's bounds. For "3": 2.5 < value < 3.5, since 3 is odd. For
                            // "4": 3.5 <= value <= 4.5, since 4 is even. If the text is not a
                            // canonical integer, entier1 is false and no element passes.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                                           pc.CaracteristiqueId == caracteristiqueId1 &&
                                                                           pc.ValeurNumerique != null &&
                                                                           entier1 && (pc.ValeurNumerique > min1 || (pair1 && pc.ValeurNumerique == min1)) && (pc.ValeurNumerique < max1 || (pair1 && pc.ValeurNumerique == max1))) != null);
                            break;
                        case TypeValeurCaracteristique.MonnaieDollar:
                            // Dollar amounts use the exact text comparison of the Decimal case,
                            // not the rounding range used for CFA and euro amounts.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                                           pc.CaracteristiqueId == caracteristiqueId1 &&
                                                                           pc.ValeurNumerique != null &&
                                                                           pc.ValeurNumerique.Value.ToString() ==
                                                                           valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Entier:
                            // Same rounding range as the CFA and euro case; for example "-3" gives
                            // -3.5 < value < -2.5.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                                           pc.CaracteristiqueId == caracteristiqueId1 &&
                                                                           pc.ValeurNumerique != null &&
                                                                           entier1 && (pc.ValeurNumerique > min1 || (pair1 && pc.ValeurNumerique == min1)) && (pc.ValeurNumerique < max1 || (pair1 && pc.ValeurNumerique == max1))) != null);
                            break;
                        // These single-choice types keep the chosen entry in
                        // CaracteristiqueListeId, and the caller's text is that entry's id.
                        case TypeValeurCaracteristique.Liste_deroulante:
                        case TypeValeurCaracteristique.Radio:
                        case TypeValeurCaracteristique.Liste_deroulante_valeur_caracteristique_valeurs:
                        case TypeValeurCaracteristique.Liste_Deroulante_Multiple_Caracteristique_Partagees_Et_Perso:
                        case TypeValeurCaracteristique.Liste_deroulante_tiers:
                        case TypeValeurCaracteristique.Liste_deroulante_type_caracteristiques:
                            // The id is compared through its text form, so "12" matches entry 12
                            // but "012" does not.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                                           pc.CaracteristiqueId == caracteristiqueId1 &&
                                                                           pc.CaracteristiqueListeId != null &&
                                                                           pc.CaracteristiqueListeId.ToString() ==
                                                                           valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Liste_de_valeurs_multiple:
                            // For multi-value lists, the element passes when any selected entry
                            // attached to its characteristic value has the given id text. The
                            // value's own CaracteristiqueListeId is not checked here.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                                           pc.CaracteristiqueId == caracteristiqueId1 &&
                                                                           pc.ElementDeclaratifValeurCaracteristiqueListes
                                                                               .FirstOrDefault(evc =>
                                                                                   evc.CaracteristiqueListeId
                                                                                       .ToString() ==
                                                                                   valeurCaracteristique1) != null) !=
                                                                       null);
                            break;
                        // These types keep their value in ValeurTexte, check-box types included.
                        // The caller's text must therefore be the stored text itself.
                        case TypeValeurCaracteristique.Note:
                        case TypeValeurCaracteristique.Texte:
                        case TypeValeurCaracteristique.CheckBox:
                        case TypeValeurCaracteristique.CheckBoxOui:
                        case TypeValeurCaracteristique.CheckBoxOuiNon:
                            // Only the first criterion upper-cases both sides, so it alone ignores
                            // letter case in the expression; the second and third compare the
                            // texts as they are. Empty stored texts never match.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId1 &&
                                                              !string.IsNullOrEmpty(pc.ValeurTexte) &&
                                                              pc.ValeurTexte.ToUpper() ==
                                                              valeurCaracteristique1.ToUpper()) != null);
                            break;
                        default:
                            // A value type not listed above makes the whole result empty rather
                            // than skipping the criterion.
                            ancienElements = ancienElements.Where(e => false);
                            break;
                    }
            }

            // The second criterion needs both its id and its value text. It narrows the set left
            // by the first.
            if (caracteristiqueId2.HasValue && !string.IsNullOrEmpty(valeurCaracteristique2))
            {
                decimal min2, max2;
                bool pair2;
                var entier2 = LireEntier(valeurCaracteristique2, out min2, out max2, out pair2);
                // Same lookup as the first criterion; an id outside the declarative-elements
                // characteristics skips this criterion.
                caracteristique = caracteristiques.FirstOrDefault(c => c.Id == caracteristiqueId2);
                if (caracteristique != null)
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            // Dates use the same fixed yyyy-MM-dd invariant format as the first
                            // criterion. HasValue here is the same null test written as != null in
                            // the other blocks.
                            var date2 = LireDate(valeurCaracteristique2, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId2 &&
                                                              pc.ValeurDate.HasValue &&
                                                              DbFunctions.TruncateTime(pc.ValeurDate) == date2) != null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            // This criterion reads the time with the short-time pattern used by
                            // ToShortTimeString, so the expected text follows that pattern rather than a
                            // fixed HH:mm.
                            var heure2 = LireDate(valeurCaracteristique2, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture);
                            var temps2 = heure2.HasValue ? heure2.Value.TimeOfDay : (TimeSpan?)null;
                            // As in the first criterion, stored seconds are dropped before
                            // comparing. Text that does not fit the current culture's short-time
                            // pattern leaves temps2 null and matches nothing.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId2 &&
                                                              pc.ValeurDate != null &&
                                                              DbFunctions.CreateTime(pc.ValeurDate.Value.Hour, pc.ValeurDate.Value.Minute, 0) ==
                                                              temps2) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId2 &&
                                                              pc.ValeurNumerique != null &&
                                                              pc.ValeurNumerique.Value.ToString() ==
                                                              valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.MonnaieCFA:
                        case TypeValeurCaracteristique.MonnaieEuro:

                            // Rounding range for the second value. When entier2 is false, as for
                            // "3.5" or "+3", every element is excluded.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId2 &&
                                                              pc.ValeurNumerique != null &&
                                                              entier2 && (pc.ValeurNumerique > min2 || (pair2 && pc.ValeurNumerique == min2)) && (pc.ValeurNumerique < max2 || (pair2 && pc.ValeurNumerique == max2))) != null);
                            break;
                        case TypeValeurCaracteristique.MonnaieDollar:
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId2 &&
                                                              pc.ValeurNumerique != null &&
                                                              pc.ValeurNumerique.Value.ToString() ==
                                                              valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Entier:
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId2 &&
                                                              pc.ValeurNumerique != null &&
                                                              entier2 && (pc.ValeurNumerique > min2 || (pair2 && pc.ValeurNumerique == min2)) && (pc.ValeurNumerique < max2 || (pair2 && pc.ValeurNumerique == max2))) != null);
                            break;
                        case TypeValeurCaracteristique.Liste_deroulante:
                        case TypeValeurCaracteristique.Radio:
                        case TypeValeurCaracteristique.Liste_deroulante_valeur_caracteristique_valeurs:
                        case TypeValeurCaracteristique.Liste_Deroulante_Multiple_Caracteristique_Partagees_Et_Perso:
                        case TypeValeurCaracteristique.Liste_deroulante_tiers:
                        case TypeValeurCaracteristique.Liste_deroulante_type_caracteristiques:
                            // Same id-as-text comparison as the first criterion's list case.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId2 &&
                                                              pc.CaracteristiqueListeId != null &&
                                                              pc.CaracteristiqueListeId.ToString() ==
                                                              valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Liste_de_valeurs_multiple:
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId2 &&
                                                              pc.ElementDeclaratifValeurCaracteristiqueListes
                                                                  .FirstOrDefault(evc =>
                                                                      evc.CaracteristiqueListeId.ToString() ==
                                                                      valeurCaracteristique2) != null) !=
                                                          null);
                            break;
                        case TypeValeurCaracteristique.Note:
                        case TypeValeurCaracteristique.Texte:
                        case TypeValeurCaracteristique.CheckBox:
                        case TypeValeurCaracteristique.CheckBoxOui:
                        case TypeValeurCaracteristique.CheckBoxOuiNon:
                            // Compared without the upper-casing that the first criterion applies.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId2 &&
                                                              !string.IsNullOrEmpty(pc.ValeurTexte) &&
                                                              pc.ValeurTexte == valeurCaracteristique2) != null);
                            break;
                        default:
                            // As in the first criterion, an unhandled value type empties the
                            // result.
                            ancienElements = ancienElements.Where(e => false);
                            break;
                    }
            }

            // The third criterion follows the same rules as the second and narrows the set again.
            if (caracteristiqueId3.HasValue && !string.IsNullOrEmpty(valeurCaracteristique3))
            {
                decimal min3, max3;
                bool pair3;
                // Each criterion parses into its own variables, so each lambda captures its own
                // bounds and flag rather than values overwritten by a later criterion.
                var entier3 = LireEntier(valeurCaracteristique3, out min3, out max3, out pair3);
                caracteristique = caracteristiques.FirstOrDefault(c => c.Id == caracteristiqueId3);
                if (caracteristique != null)
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            var date3 = LireDate(valeurCaracteristique3, "yyyy-MM-dd", CultureInfo.InvariantCulture);
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId3 &&
                                                              pc.ValeurDate != null &&
                                                              DbFunctions.TruncateTime(pc.ValeurDate) ==
                                                              date3) != null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            // The time is read with the ToShortTimeString pattern, the same as the second
                            // criterion.
                            var heure3 = LireDate(valeurCaracteristique3, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture);
                            var temps3 = heure3.HasValue ? heure3.Value.TimeOfDay : (TimeSpan?)null;
                            // Seconds are dropped here as in the other time cases, and an unparsed
                            // text leaves temps3 null.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId3 &&
                                                              pc.ValeurDate != null &&
                                                              DbFunctions.CreateTime(pc.ValeurDate.Value.Hour, pc.ValeurDate.Value.Minute, 0) ==
                                                              temps3) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId3 &&
                                                              pc.ValeurNumerique != null &&
                                                              pc.ValeurNumerique.Value.ToString() ==
                                                              valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.MonnaieCFA:
                        case TypeValeurCaracteristique.MonnaieEuro:

                            // min3, max3 and pair3 come from this criterion's own text. The range
                            // is open for odd numbers and closed for even ones.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId3 &&
                                                              pc.ValeurNumerique != null &&
                                                              entier3 && (pc.ValeurNumerique > min3 || (pair3 && pc.ValeurNumerique == min3)) && (pc.ValeurNumerique < max3 || (pair3 && pc.ValeurNumerique == max3))) != null);
                            break;
                        case TypeValeurCaracteristique.MonnaieDollar:
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId3 &&
                                                              pc.ValeurNumerique != null &&
                                                              pc.ValeurNumerique.Value.ToString() ==
                                                              valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Entier:
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId3 &&
                                                              pc.ValeurNumerique != null &&
                                                              entier3 && (pc.ValeurNumerique > min3 || (pair3 && pc.ValeurNumerique == min3)) && (pc.ValeurNumerique < max3 || (pair3 && pc.ValeurNumerique == max3))) != null);
                            break;
                        case TypeValeurCaracteristique.Liste_deroulante:
                        case TypeValeurCaracteristique.Radio:
                        case TypeValeurCaracteristique.Liste_deroulante_valeur_caracteristique_valeurs:
                        case TypeValeurCaracteristique.Liste_Deroulante_Multiple_Caracteristique_Partagees_Et_Perso:
                        case TypeValeurCaracteristique.Liste_deroulante_tiers:
                        case TypeValeurCaracteristique.Liste_deroulante_type_caracteristiques:
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId3 &&
                                                              pc.CaracteristiqueListeId != null &&
                                                              pc.CaracteristiqueListeId.ToString() ==
                                                              valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Liste_de_valeurs_multiple:
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId3 &&
                                                              pc.ElementDeclaratifValeurCaracteristiqueListes
                                                                  .FirstOrDefault(evc =>
                                                                      evc.CaracteristiqueListeId.ToString() ==
                                                                      valeurCaracteristique3) != null) !=
                                                          null);
                            break;
                        case TypeValeurCaracteristique.Note:
                        case TypeValeurCaracteristique.Texte:
                        case TypeValeurCaracteristique.CheckBox:
                        case TypeValeurCaracteristique.CheckBoxOui:
                        case TypeValeurCaracteristique.CheckBoxOuiNon:
                            // Exact text comparison, as for the second criterion.
                            ancienElements = ancienElements.Where(e => e.Caracteristiques.FirstOrDefault(pc =>
                                                              pc.CaracteristiqueId == caracteristiqueId3 &&
                                                              !string.IsNullOrEmpty(pc.ValeurTexte) &&
                                                              pc.ValeurTexte == valeurCaracteristique3) != null);
                            break;
                        default:
                            // An unhandled value type empties the result here too.
                            ancienElements = ancienElements.Where(e => false);
                            break;
                    }
            }
            // Runs the built query now, while the context is still in the state set at the top.
            // The loaded list is wrapped so the return type stays IQueryable. Anything the caller
            // chains afterwards is evaluated in memory over these untracked objects, not
            // translated to SQL.
            ancienElements = ancienElements.ToList().AsQueryable();
            // Second half of the pair started at the top. It has to follow the ToList so the query
            // has already run.
            Context.Initialize(true);
            return ancienElements;
        }

        /// <summary>
        /// Returns the parsed value, or null when the text does not fit the format exactly. With
        /// yyyy-MM-dd the time is midnight, which lines up with TruncateTime on the stored side.
        /// With a time-only format the parser fills in the date, and callers keep only the time.
        /// </summary>
        private static DateTime? LireDate(string valeur, string format, IFormatProvider culture)
        {
            DateTime resultat;
            // DateTimeStyles.None allows no surrounding white space, so a value with leading or
            // trailing spaces fails and yields null.
            if (DateTime.TryParseExact(valeur, format, culture, DateTimeStyles.None, out resultat))
                return resultat;
            return null;
        }

        /// <summary>
        /// Reads a whole number written as Convert.ToInt32(...).ToString() writes it. Convert.ToInt32
        /// rounds half to even, so the stored values that give this number lie between min and max,
        /// both included for an even number and both excluded for an odd one.
        /// </summary>
        private static bool LireEntier(string valeur, out decimal min, out decimal max, out bool pair)
        {
            int entier;
            // The round-trip check rejects texts that parse but are not in canonical form, such as
            // "007", "+3" or " 3". Only the exact ToString form counts as valid.
            var valide = int.TryParse(valeur, out entier) && entier.ToString() == valeur;
            // When parsing fails, entier stays 0, giving bounds -0.5 and 0.5 with pair true. The
            // range filters test the returned flag first, so these bounds then have no effect.
            min = entier - 0.5m;
            max = entier + 0.5m;
            // For negative odd numbers the remainder is -1, not 1, so they still count as odd. For
            // "-3", -3.5 < value < -2.5, and Convert.ToInt32 sends -3.5 to -4 and -2.5 to -2, both
            // outside the range.
            pair = entier % 2 == 0;
            // The returned flag is the only sign of failure; min, max and pair are assigned in
            // every case.
            return valide;
        }

    }
}
