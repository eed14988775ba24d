/*
 * Builds an unexecuted query of active equipment items and narrows it by up to three
 * characteristic criteria, each given as a characteristic id and a text value. The base query
 * keeps equipment that is not archived, has an equipment type code and has at least one
 * affectation. For each criterion with a non-empty value, the method loads the characteristic
 * definition and adds a Where clause chosen by its value type, so criteria combine with AND.
 * Dates, times and integers are parsed in memory first, and the parsed values and validity flags
 * are captured into the expression sent to the database. The caller enumerates the returned query,
 * after Context.Initialize(true) has run.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Utils;
using System;
using System.Data.Entity;
using System.Globalization;
using System.Linq;
using System.Linq.Expressions;
using System.Web;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Criterion 1 has a non-nullable id, and criteria 2 and 3 have nullable ids. For any
        /// criterion, an empty or null value means it adds no filter, so passing three empty values
        /// returns every active equipment item. An equipment item passes a criterion when at least
        /// one of its characteristic rows has the requested id and a value that matches under the
        /// rule for that value type.
        /// </summary>
        public IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsSimpleActifsByValeurCaracteristique(int caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, int? caracteristiqueId3, string valeurCaracteristique3)
        {
            // Called with false before the definition lookups below, and with true again before
            // the query is returned.
            Context.Initialize(false);

            // Still a query and not yet run. Each FirstOrDefault below sends its own database
            // request. A characteristic whose category has TypePatrimoine.Aucun is not found, so a
            // criterion naming it is skipped rather than narrowing the result.
            var caracteristiques = Set<Models.Commun.Caracteristique>().AsNoTracking().Where(c => c.CategorieCaracteristique.TypePatrimoine != TypePatrimoine.Aucun);
            // Shared by all three criterion blocks and overwritten by each lookup. It is read only
            // to pick the switch branch and is never captured in a filter expression.
            Models.Commun.Caracteristique caracteristique = null;

            // Sets the "active" rule for every result: not archived, a type code present, and at
            // least one affectation. The criteria below can only narrow this set.
            var patrimoineEquipements = Set<PatrimoineEquipement>().AsNoTracking().Where(p => p.Archivage == false && p.CodeTypeEquipement != null && p.Affectations.Any());

            //***************************************************************************
            //Caractéristique 1 (Obligatoire)
            //***************************************************************************
            if (!String.IsNullOrEmpty(valeurCaracteristique1))
            {
                // Any other id that fails the TypePatrimoine filter above also yields null here,
                // and the whole block is then skipped.
                caracteristique = caracteristiques.FirstOrDefault(c => c.Id == caracteristiqueId1);

                if (caracteristique != null)
                {
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            DateTime jour1;
                            bool jour1Valide = DateTime.TryParseExact(valeurCaracteristique1, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out jour1);
                            // TruncateTime drops the time of the stored date, so any time on the
                            // matching day passes. If the text did not parse as yyyy-MM-dd,
                            // jour1Valide is false inside the expression, so no row passes and the
                            // result is empty rather than unfiltered.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && jour1Valide && pc.ValeurDate != null && DbFunctions.TruncateTime(pc.ValeurDate) == jour1) != null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            DateTime heure1;
                            // Criterion 1 uses a fixed 24-hour pattern with the invariant culture,
                            // for example "14:30". A text such as "2:30 PM" fails to parse.
                            bool heure1Valide = DateTime.TryParseExact(valeurCaracteristique1, "HH:mm", CultureInfo.InvariantCulture, DateTimeStyles.None, out heure1);
                            // Only hour and minute are compared, so the date, seconds and
                            // milliseconds of the stored value are ignored. For example, "14:30"
                            // matches a stored 14:30:59. An unparsable time turns the flag false
                            // and empties the result.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && heure1Valide && pc.ValeurDate != null && ((DateTime)pc.ValeurDate).Hour == heure1.Hour && ((DateTime)pc.ValeurDate).Minute == heure1.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Dec:
                            // A string comparison, not a numeric one. The stored decimal is
                            // rendered as text and must equal the input exactly, so "2.5" and
                            // "2.50" are different values here.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && ((Decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Int:
                        case TypeValeurCaracteristique.Table_IDEN:
                            // The stored value is rounded to the nearest integer, with halves going to
                            // the even neighbour. A stored 2.5 therefore matches "2", and 3.5
                            // matches "4".
                            decimal bas1, haut1;
                            bool pair1;
                            // The interval bounds and the flag come from LireEntier. When it
                            // returns false, entier1Valide makes every row fail, so the result is
                            // empty.
                            bool entier1Valide = LireEntier(valeurCaracteristique1, out bas1, out haut1, out pair1);
                            // The stored number must lie strictly between bas1 and haut1. When
                            // pair1 is true, the bounds themselves also match, so the interval is
                            // closed. When pair1 is false, it stays open at both ends.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && entier1Valide && pc.ValeurNumerique != null && (pc.ValeurNumerique > bas1 || (pair1 && pc.ValeurNumerique == bas1)) && (pc.ValeurNumerique < haut1 || (pair1 && pc.ValeurNumerique == haut1))) != null);
                            break;
                        case TypeValeurCaracteristique.Monnaie:
                            // Same text equality as the Dec case, so the input must be written
                            // exactly as the stored amount renders.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && ((Decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Bool:
                            decimal basBool1, hautBool1;
                            bool pairBool1;
                            // Boolean values are stored as numbers and go through the same
                            // LireEntier interval as integers, with the same empty result on
                            // unparsable input.
                            bool booleen1Valide = LireEntier(valeurCaracteristique1, out basBool1, out hautBool1, out pairBool1);
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && booleen1Valide && pc.ValeurNumerique != null && (pc.ValeurNumerique > basBool1 || (pairBool1 && pc.ValeurNumerique == basBool1)) && (pc.ValeurNumerique < hautBool1 || (pairBool1 && pc.ValeurNumerique == hautBool1))) != null);
                            break;
                        case TypeValeurCaracteristique.Popup_Cplt:
                        case TypeValeurCaracteristique.Popup_Simp:
                        case TypeValeurCaracteristique.Int_Plage:
                        case TypeValeurCaracteristique.Dec_Plage:
                        case TypeValeurCaracteristique.Date_Plage:
                        case TypeValeurCaracteristique.Heure_Plage:
                            // For popup and range types, the criterion value is a list entry id
                            // written as text, compared with the row's chosen
                            // CaracteristiqueListeId. Range types therefore match by chosen entry,
                            // not by the numbers inside the range.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Popup_Mult:
                            // For multi-choice popups, a row passes when any of its selected list
                            // entries has the given id. Other selections on the same row do not
                            // matter.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.EquipementValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Varch_Jur:
                        case TypeValeurCaracteristique.Varch_Smt:
                        case TypeValeurCaracteristique.Varch_Adr_Cplt:
                        case TypeValeurCaracteristique.Varch_Adr_Simp:
                        case TypeValeurCaracteristique.Varch_Tel:
                            // Criterion 1 upper-cases both sides, so "abc" matches "ABC". Rows
                            // with a null or empty text never match.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && !String.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte.ToUpper() == valeurCaracteristique1.ToUpper()) != null);
                            break;
                        default:
                            // Any value type not listed here replaces the query with null, and
                            // that null is what the method returns if no later criterion adds a
                            // filter.
                            patrimoineEquipements = null;
                            break;
                    }
                }
            }

            //***************************************************************************
            //Caractéristique 2 (Facultatif)
            //***************************************************************************
            if ((caracteristiqueId2 != null) && !String.IsNullOrEmpty(valeurCaracteristique2))
            {
                // The nullable id is compared with the definition's int id. The null case has
                // already been excluded by the condition above.
                caracteristique = caracteristiques.FirstOrDefault(c => c.Id == caracteristiqueId2);

                if (caracteristique != null)
                {
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            DateTime jour2;
                            bool jour2Valide = DateTime.TryParseExact(valeurCaracteristique2, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out jour2);
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && jour2Valide && pc.ValeurDate != null && DbFunctions.TruncateTime(pc.ValeurDate) == jour2) != null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            DateTime heure2;
                            // Unlike criterion 1, the pattern and culture here come from the
                            // current thread's culture. The text must also render back to exactly
                            // itself through ToShortTimeString. For example, under a culture whose
                            // short pattern is HH:mm, "9:05" is rejected and "09:05" is accepted.
                            bool heure2Valide = DateTime.TryParseExact(valeurCaracteristique2, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out heure2) && heure2.ToShortTimeString() == valeurCaracteristique2;
                            // As for criterion 1, only hour and minute are compared, and a failed
                            // parse makes heure2Valide false, so nothing matches.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && heure2Valide && pc.ValeurDate != null && ((DateTime)pc.ValeurDate).Hour == heure2.Hour && ((DateTime)pc.ValeurDate).Minute == heure2.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Dec:
                            // Text equality on the rendered decimal, as in criterion 1.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && ((Decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Int:
                        case TypeValeurCaracteristique.Table_IDEN:
                            decimal bas2, haut2;
                            bool pair2;
                            bool entier2Valide = LireEntier(valeurCaracteristique2, out bas2, out haut2, out pair2);
                            // Same closed-or-open interval rule as criterion 1, driven by bas2,
                            // haut2 and pair2. These are separate locals, so criterion 1's bounds
                            // captured earlier are not disturbed.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && entier2Valide && pc.ValeurNumerique != null && (pc.ValeurNumerique > bas2 || (pair2 && pc.ValeurNumerique == bas2)) && (pc.ValeurNumerique < haut2 || (pair2 && pc.ValeurNumerique == haut2))) != null);
                            break;
                        case TypeValeurCaracteristique.Monnaie:
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && ((Decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Bool:
                            decimal basBool2, hautBool2;
                            bool pairBool2;
                            bool booleen2Valide = LireEntier(valeurCaracteristique2, out basBool2, out hautBool2, out pairBool2);
                            // Boolean criterion 2 reuses the integer interval test on
                            // ValeurNumerique.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && booleen2Valide && pc.ValeurNumerique != null && (pc.ValeurNumerique > basBool2 || (pairBool2 && pc.ValeurNumerique == basBool2)) && (pc.ValeurNumerique < hautBool2 || (pairBool2 && pc.ValeurNumerique == hautBool2))) != null);
                            break;
                        case TypeValeurCaracteristique.Popup_Cplt:
                        case TypeValeurCaracteristique.Popup_Simp:
                        case TypeValeurCaracteristique.Int_Plage:
                        case TypeValeurCaracteristique.Dec_Plage:
                        case TypeValeurCaracteristique.Date_Plage:
                        case TypeValeurCaracteristique.Heure_Plage:
                            // Matches the chosen list entry id as text, as in criterion 1.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Popup_Mult:
                            // Passes when any selected entry of the multi-choice row has the given
                            // id.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.EquipementValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Varch_Jur:
                        case TypeValeurCaracteristique.Varch_Smt:
                        case TypeValeurCaracteristique.Varch_Adr_Cplt:
                        case TypeValeurCaracteristique.Varch_Adr_Simp:
                        case TypeValeurCaracteristique.Varch_Tel:
                            // Unlike criterion 1, no ToUpper is applied on either side; the two
                            // texts are compared directly.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && !String.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique2) != null);
                            break;
                        default:
                            // An unlisted value type nulls the query here as well.
                            patrimoineEquipements = null;
                            break;
                    }
                }
            }

            //***************************************************************************
            //Caractéristique 3 (Facultatif)
            //***************************************************************************
            if ((caracteristiqueId3 != null) && !String.IsNullOrEmpty(valeurCaracteristique3))
            {
                // Same lookup as for criteria 1 and 2. A missing or excluded definition skips this
                // criterion.
                caracteristique = caracteristiques.FirstOrDefault(c => c.Id == caracteristiqueId3);

                if (caracteristique != null)
                {
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            DateTime jour3;
                            bool jour3Valide = DateTime.TryParseExact(valeurCaracteristique3, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out jour3);
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && jour3Valide && pc.ValeurDate != null && DbFunctions.TruncateTime(pc.ValeurDate) == jour3) != null);
                            break;
                        case TypeValeurCaracteristique.Heure:
                            DateTime heure3;
                            // Uses the same current-culture parse and round-trip check as
                            // criterion 2.
                            bool heure3Valide = DateTime.TryParseExact(valeurCaracteristique3, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out heure3) && heure3.ToShortTimeString() == valeurCaracteristique3;
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && heure3Valide && pc.ValeurDate != null && ((DateTime)pc.ValeurDate).Hour == heure3.Hour && ((DateTime)pc.ValeurDate).Minute == heure3.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Dec:
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && ((Decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Int:
                        case TypeValeurCaracteristique.Table_IDEN:
                            decimal bas3, haut3;
                            bool pair3;
                            bool entier3Valide = LireEntier(valeurCaracteristique3, out bas3, out haut3, out pair3);
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && entier3Valide && pc.ValeurNumerique != null && (pc.ValeurNumerique > bas3 || (pair3 && pc.ValeurNumerique == bas3)) && (pc.ValeurNumerique < haut3 || (pair3 && pc.ValeurNumerique == haut3))) != null);
                            break;
                        case TypeValeurCaracteristique.Monnaie:
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.ValeurNumerique != null && ((Decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Bool:
                            decimal basBool3, hautBool3;
                            bool pairBool3;
                            bool booleen3Valide = LireEntier(valeurCaracteristique3, out basBool3, out hautBool3, out pairBool3);
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && booleen3Valide && pc.ValeurNumerique != null && (pc.ValeurNumerique > basBool3 || (pairBool3 && pc.ValeurNumerique == basBool3)) && (pc.ValeurNumerique < hautBool3 || (pairBool3 && pc.ValeurNumerique == hautBool3))) != null);
                            break;
                        case TypeValeurCaracteristique.Popup_Cplt:
                        case TypeValeurCaracteristique.Popup_Simp:
                        case TypeValeurCaracteristique.Int_Plage:
                        case TypeValeurCaracteristique.Dec_Plage:
                        case TypeValeurCaracteristique.Date_Plage:
                        case TypeValeurCaracteristique.Heure_Plage:
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique3) != null);
                            break;
                        case TypeValeurCaracteristique.Popup_Mult:
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && pc.EquipementValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique3) != null) != null);
                            break;
                        case TypeValeurCaracteristique.Varch_Jur:
                        case TypeValeurCaracteristique.Varch_Smt:
                        case TypeValeurCaracteristique.Varch_Adr_Cplt:
                        case TypeValeurCaracteristique.Varch_Adr_Simp:
                        case TypeValeurCaracteristique.Varch_Tel:
                            // Direct comparison without upper-casing, as in criterion 2.
                            patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId3 && !String.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique3) != null);
                            break;
                        default:
                            // An unlisted value type leaves null as the method's return value.
                            patrimoineEquipements = null;
                            break;
                    }
                }
            }

            // Comes after all definition lookups, so those ran under Initialize(false). The
            // equipment query has not run yet at this point.
            Context.Initialize(true);

            // Returns a composed IQueryable, or null when an unlisted value type was met last. The
            // database sees the filters only when the caller enumerates it.
            return (patrimoineEquipements);
        }
    }
}
