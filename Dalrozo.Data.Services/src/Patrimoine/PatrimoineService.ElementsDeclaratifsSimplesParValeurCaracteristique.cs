/*
 * Narrows the active simple declarative elements of a patrimony to those whose characteristic
 * values match up to three characteristic/value pairs, each given as a characteristic id and a
 * string. The starting query comes from GetPatrimoineElementsDeclaratifsSimpleActifs. Each pair
 * that is filled in and names a characteristic of a Cotisant category adds one Where clause, so
 * the pairs combine as an AND. How the string is read depends on the characteristic's
 * TypeValeurCaracteristique: as a date, a time, a numeric range read by LireEntier, a list entry
 * id, or text. The three blocks share one variable for the looked-up characteristic and repeat the
 * same cases, so they must be kept in step. The filters are only composed here; the element rows
 * are fetched when the caller enumerates the returned query.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using log4net;
using System;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;
using System.Globalization;
using System.Linq;
using System.Net.Http;
using System.Xml.Serialization;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Dalrozo.Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
    {

        /// <summary>
        /// Get la liste des patrimoine disposant d'une valeur de caracteristique
        /// </summary>
        public IQueryable<Dalrozo.Data.Models.Patrimoine.ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsSimpleActifsByValeurCaracteristique(int caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, int? caracteristiqueId3, string valeurCaracteristique3)
        {
            // This is the starting point for every filter below; if no pair applies, this query
            // comes back unchanged.
            IQueryable<ElementDeclaratifPatrimoine> elementsDeclaratifs = GetPatrimoineElementsDeclaratifsSimpleActifs();
            // Only characteristics whose category has the Cotisant patrimony type can be looked
            // up, so an id of any other type is treated as unknown and its pair is skipped.
            // AsNoTracking keeps the fetched definitions out of the context's change tracker,
            // since they are read only for their value type.
            var cars = Set<Dalrozo.Data.Models.Commun.Caracteristique>().Where(c => (TypePatrimoine)c.CategorieCaracteristique.TypePatrimoine == TypePatrimoine.Cotisant).AsNoTracking();

            // Reused by all three slots; each slot overwrites it with its own lookup before
            // reading it.
            Dalrozo.Data.Models.Commun.Caracteristique objCar = null;

            // The first id is not nullable, so only the value decides whether slot 1 applies; an
            // empty or null value leaves the query as it is.
            if (!string.IsNullOrEmpty(valeurCaracteristique1))
            {
                // This lookup runs a database query at once, unlike the Where clauses built below.
                // If the id is unknown or not of the Cotisant type, objCar is null and the slot
                // adds no filter at all.
                objCar = cars.FirstOrDefault(c => c.Id == caracteristiqueId1);

                if (objCar != null)
                {
                    // Each case appends one Where, so the three slots narrow the same query one
                    // after another. The test FirstOrDefault(...) != null keeps an element when at
                    // least one of its characteristic rows matches.
                    switch (objCar.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            // The stored date is reduced to its day and compared with a "yyyy-MM-dd"
                            // value, so the caller must send exactly that form. For example, a
                            // value stored as 5 March 2021 at 14:30 matches "2021-03-05" only.
                            DateTime date1;
                            var okDate1 = DateTime.TryParseExact(valeurCaracteristique1, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date1);
                            // okDate1 is captured as a constant. When the text does not parse, it
                            // is false and the clause rejects every element, so a malformed date
                            // gives an empty result rather than no filter.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && okDate1 && DbFunctions.TruncateTime(pc.ValeurDate) == date1) != null);
                            break;
                        // The time is stored in ValeurDate like a date, but only hour and minute
                        // are compared, so seconds and the calendar day are ignored: a stored
                        // 09:05:42 matches "09:05". A value that fails the "HH:mm" parse makes
                        // okHeure1 false and empties the result.
                        case TypeValeurCaracteristique.Heure:
                            DateTime heure1;
                            var okHeure1 = DateTime.TryParseExact(valeurCaracteristique1, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out heure1);
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && okHeure1 && pc.ValeurDate.Value.Hour == heure1.Hour && pc.ValeurDate.Value.Minute == heure1.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            // The stored number's text is compared with the given string, not the
                            // numbers themselves. The same amount written differently, such as
                            // "12.5" and "12.50", gives different strings, so only an identical
                            // written form matches.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.EntierListee:
                        case TypeValeurCaracteristique.EntierListeeMultiple:
                            decimal minEntier1, maxEntier1;
                            bool pairEntier1;
                            // LireEntier turns the input into a lower bound, an upper bound and a
                            // flag. Its return value, like okDate1, rejects every element when
                            // false.
                            var okEntier1 = LireEntier(valeurCaracteristique1, out minEntier1, out maxEntier1, out pairEntier1);
                            // pairEntier1 decides whether the bounds are included. With min 10,
                            // max 20 and the flag true, a stored 10, 15 or 20 matches. With the
                            // flag false, only values strictly between match, such as 15, and 10
                            // and 20 are left out.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && okEntier1 && (pc.ValeurNumerique > minEntier1 || (pairEntier1 && pc.ValeurNumerique == minEntier1)) && (pc.ValeurNumerique < maxEntier1 || (pairEntier1 && pc.ValeurNumerique == maxEntier1))) != null);
                            break;
                        case TypeValeurCaracteristique.MonetaireDevise:
                            // This uses the same textual comparison of the number as the Decimal
                            // case.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Pourcentage:
                            decimal minPourcentage1, maxPourcentage1;
                            bool pairPourcentage1;
                            var okPourcentage1 = LireEntier(valeurCaracteristique1, out minPourcentage1, out maxPourcentage1, out pairPourcentage1);
                            // Percentages are read with the same LireEntier as listed integers, so
                            // the same range and inclusive-bound rule applies to them.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && okPourcentage1 && (pc.ValeurNumerique > minPourcentage1 || (pairPourcentage1 && pc.ValeurNumerique == minPourcentage1)) && (pc.ValeurNumerique < maxPourcentage1 || (pairPourcentage1 && pc.ValeurNumerique == maxPourcentage1))) != null);
                            break;
                        case TypeValeurCaracteristique.CarteIdentite:
                        case TypeValeurCaracteristique.DureMensualise:
                        case TypeValeurCaracteristique.Liste:
                        case TypeValeurCaracteristique.ListeMultiple:
                        case TypeValeurCaracteristique.MonetaireDeviseListee:
                        case TypeValeurCaracteristique.MonétaireDeviseListeeMultiple:
                            // For these types the row stores the chosen list entry in
                            // CaracteristiqueListeId, and the value must be that id written as
                            // text, for example "42". Rows with no entry never match.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.TexteListee:
                            // A multi-choice text row keeps its selections in
                            // ElementDeclaratifValeurCaracteristiqueListes, so the element matches
                            // when any one of the selected entries has the given id.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Code:
                        case TypeValeurCaracteristique.ListeAuCommunDesSecteurs:
                        case TypeValeurCaracteristique.RaisonNomPrenoms:
                        case TypeValeurCaracteristique.Texte:
                        case TypeValeurCaracteristique.TexteMultiligne:
                            // Both sides are uppercased, so "abc" and "ABC" match in this slot.
                            // Rows with a null or empty text never match.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte.ToUpper() == valeurCaracteristique1.ToUpper()) != null);
                            break;
                        // A value type not listed above replaces the whole query with null.
                        default:
                            elementsDeclaratifs = null;
                            break;
                    }
                }
            }

            // Slots 2 and 3 need both a present id and a non-empty value; if either is missing,
            // the slot is skipped.
            if (caracteristiqueId2.HasValue && !string.IsNullOrEmpty(valeurCaracteristique2))
            {
                // This overwrites the characteristic found by slot 1. As there, an unknown or
                // non-Cotisant id adds no filter.
                objCar = cars.FirstOrDefault(c => c.Id == caracteristiqueId2);

                if (objCar != null)
                {
                    switch (objCar.TypeValeurCaracteristique)
                    {
                        // The same per-type rules as slot 1 apply, with slot 2's own parse flags
                        // and bounds, so a slot-2 filter only narrows what slot 1 left.
                        case TypeValeurCaracteristique.Date:
                            DateTime date2;
                            var okDate2 = DateTime.TryParseExact(valeurCaracteristique2, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date2);
                            // As in slot 1, a date string not in "yyyy-MM-dd" form makes okDate2
                            // false and the result empty.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && okDate2 && DbFunctions.TruncateTime(pc.ValeurDate) == date2) != null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            // As in the first slot, only hour and minute are compared, in 24-hour
                            // "HH:mm" form.
                            DateTime heure2;
                            var okHeure2 = DateTime.TryParseExact(valeurCaracteristique2, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out heure2);
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && okHeure2 && pc.ValeurDate.Value.Hour == heure2.Hour && pc.ValeurDate.Value.Minute == heure2.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            // As in slot 1, the number is compared as text, so the given string
                            // must have the stored number's exact written form.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.EntierListee:
                        case TypeValeurCaracteristique.EntierListeeMultiple:
                            decimal minEntier2, maxEntier2;
                            bool pairEntier2;
                            var okEntier2 = LireEntier(valeurCaracteristique2, out minEntier2, out maxEntier2, out pairEntier2);
                            // The bounds are inclusive when pairEntier2 is true and strict
                            // otherwise, exactly as in slot 1.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && okEntier2 && (pc.ValeurNumerique > minEntier2 || (pairEntier2 && pc.ValeurNumerique == minEntier2)) && (pc.ValeurNumerique < maxEntier2 || (pairEntier2 && pc.ValeurNumerique == maxEntier2))) != null);
                            break;
                        case TypeValeurCaracteristique.MonetaireDevise:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Pourcentage:
                            decimal minPourcentage2, maxPourcentage2;
                            bool pairPourcentage2;
                            var okPourcentage2 = LireEntier(valeurCaracteristique2, out minPourcentage2, out maxPourcentage2, out pairPourcentage2);
                            // The percentage range is read by LireEntier, with the same inclusive
                            // or strict bounds as the integer case.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && okPourcentage2 && (pc.ValeurNumerique > minPourcentage2 || (pairPourcentage2 && pc.ValeurNumerique == minPourcentage2)) && (pc.ValeurNumerique < maxPourcentage2 || (pairPourcentage2 && pc.ValeurNumerique == maxPourcentage2))) != null);
                            break;
                        case TypeValeurCaracteristique.CarteIdentite:
                        case TypeValeurCaracteristique.DureMensualise:
                        case TypeValeurCaracteristique.Liste:
                        case TypeValeurCaracteristique.ListeMultiple:
                        case TypeValeurCaracteristique.MonetaireDeviseListee:
                        case TypeValeurCaracteristique.MonétaireDeviseListeeMultiple:
                            // The list entry id is given as text, for example "42"; rows with no
                            // entry do not match.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.TexteListee:
                            // The element matches when any selected entry of the row carries the
                            // given id, as in slot 1.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Code:
                        case TypeValeurCaracteristique.ListeAuCommunDesSecteurs:
                        case TypeValeurCaracteristique.RaisonNomPrenoms:
                        case TypeValeurCaracteristique.Texte:
                        case TypeValeurCaracteristique.TexteMultiligne:
                            // Unlike slot 1, neither side is uppercased here, so the text is
                            // compared as given and case handling rests on how the query is
                            // evaluated.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique2) != null);
                            break;
                        default:
                            // An unlisted value type sets the query to null, as in slot 1.
                            elementsDeclaratifs = null;
                            break;
                    }
                }
            }
            // Slot 3 follows the same rules as slot 2 and narrows what the first two slots left.
            if (caracteristiqueId3.HasValue && !string.IsNullOrEmpty(valeurCaracteristique3))
            {
                // This is the last reuse of objCar; its earlier value is discarded.
                objCar = cars.FirstOrDefault(c => c.Id == caracteristiqueId3);

                if (objCar != null)
                {
                    switch (objCar.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            DateTime date3;
                            var okDate3 = DateTime.TryParseExact(valeurCaracteristique3, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date3);
                            // A malformed date here also empties the result, through okDate3.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurDate != null && okDate3 && DbFunctions.TruncateTime(pc.ValeurDate) == date3) != null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            DateTime heure3;
                            var okHeure3 = DateTime.TryParseExact(valeurCaracteristique3, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out heure3);
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurDate != null && okHeure3 && pc.ValeurDate.Value.Hour == heure3.Hour && pc.ValeurDate.Value.Minute == heure3.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            // The number is compared as text, as in slots 1 and 2.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.EntierListee:
                        case TypeValeurCaracteristique.EntierListeeMultiple:
                            decimal minEntier3, maxEntier3;
                            bool pairEntier3;
                            var okEntier3 = LireEntier(valeurCaracteristique3, out minEntier3, out maxEntier3, out pairEntier3);
                            // The same inclusive or strict bounds as the other slots apply, driven
                            // by pairEntier3.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && okEntier3 && (pc.ValeurNumerique > minEntier3 || (pairEntier3 && pc.ValeurNumerique == minEntier3)) && (pc.ValeurNumerique < maxEntier3 || (pairEntier3 && pc.ValeurNumerique == maxEntier3))) != null);
                            break;
                        case TypeValeurCaracteristique.MonetaireDevise:
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && pc.ValeurNumerique.Value.ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Pourcentage:
                            decimal minPourcentage3, maxPourcentage3;
                            bool pairPourcentage3;
                            var okPourcentage3 = LireEntier(valeurCaracteristique3, out minPourcentage3, out maxPourcentage3, out pairPourcentage3);
                            // The percentage range follows the same rule as the integer case just
                            // above.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && okPourcentage3 && (pc.ValeurNumerique > minPourcentage3 || (pairPourcentage3 && pc.ValeurNumerique == minPourcentage3)) && (pc.ValeurNumerique < maxPourcentage3 || (pairPourcentage3 && pc.ValeurNumerique == maxPourcentage3))) != null);
                            break;
                        case TypeValeurCaracteristique.CarteIdentite:
                        case TypeValeurCaracteristique.DureMensualise:
                        case TypeValeurCaracteristique.Liste:
                        case TypeValeurCaracteristique.ListeMultiple:
                        case TypeValeurCaracteristique.MonetaireDeviseListee:
                        case TypeValeurCaracteristique.MonétaireDeviseListeeMultiple:
                            // The list entry id must be given as text, as in the other slots.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.TexteListee:
                            // The element matches when any selected entry of the row has the given
                            // id.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique3) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Code:
                        case TypeValeurCaracteristique.ListeAuCommunDesSecteurs:
                        case TypeValeurCaracteristique.RaisonNomPrenoms:
                        case TypeValeurCaracteristique.Texte:
                        case TypeValeurCaracteristique.TexteMultiligne:
                            // The text is compared as given, without the uppercasing that slot 1
                            // applies.
                            elementsDeclaratifs = elementsDeclaratifs.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique3) != null);
                            break;
                        default:
                            // For an unlisted value type, the query becomes null.
                            elementsDeclaratifs = null;
                            break;
                    }
                }
            }
            // This returns the composed query, not its rows: the element data is read when the
            // caller enumerates it, while the characteristic lookups above have already run. The
            // result can be null after an unlisted value type.
            return elementsDeclaratifs;
        }

    }

}
