/*
 * Builds a deferred query over the active simple declarative heritage elements and narrows it with
 * optional criteria, each applied only when its argument is supplied. The criteria are a parent
 * equipment id, a parent's first or second heritage number, a parent SIG code, up to two
 * characteristic/value pairs and a partial full label. Each filter reassigns `results`, so all
 * supplied criteria must hold together. Only the characteristic-definition lookups run against the
 * database at once; the element query itself runs when the caller enumerates it. With
 * `inclureSousElements`, the filtered set is then widened to the non-archived elements whose
 * current assignment code contains a matched element's code.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Data.Entity;
using System.Globalization;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Class PatrimoineService 
    /// </summary>
    public partial class PatrimoineService : Service<Dalrozo.Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        #region Ã©lÃ©ments dÃ©claratifs du patrimoine
        /// <summary>
        /// Retourne les Ã©lÃ©ments dÃ©claratifs simple du patrimoine actifs Ã  partir des critÃ¨res de recherches
        /// </summary>
        /// <param name="equipementParentId">Id Ã©quipement parent (nouveau systÃ¨me d'affectation)</param>
        /// <param name="numeroPatrimoine1Pere">NumÃ©ro patrimoine 1 de l'Ã©quipement parent (ancien systÃ¨me de relation)</param>
        /// <param name="numeroPatrimoine2Pere">NumÃ©ro patrimoine 2 de l'Ã©quipement parent (ancien systÃ¨me de relation)</param>
        /// <param name="codeSIGPere">Code SIG de l'Ã©quipement parent (ancien systÃ¨me de relation)</param>
        /// <param name="caracteristiqueId1">Id caractÃ©ristique 1</param>
        /// <param name="valeurCaracteristique1">Valeur de la caractÃ©ristique 1</param>
        /// <param name="caracteristiqueId2">Id caractÃ©ristique 2</param>
        /// <param name="valeurCaracteristique2">Valeur de la caractÃ©ristique 2</param>
        /// <param name="libelleComplet">UtilisÃ© pour rechercher un Ã©lÃ©ment spÃ©cifique ayant un libellÃ© ressemblant</param>
        /// <returns>Les Ã©lÃ©ments dÃ©claratifs du patrimoine simple actifs filtrÃ©s</returns>
        public IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsSimpleActifsByCriteres(
            int? equipementParentId,
            string numeroPatrimoine1Pere, string numeroPatrimoine2Pere, string codeSIGPere, 
            int? caracteristiqueId1, string valeurCaracteristique1, 
            int? caracteristiqueId2, string valeurCaracteristique2,
            string libelleComplet,
            bool inclureSousElements = false)
        {
            // Appeler la mÃ©thode qui retourne les Ã©lÃ©ments dÃ©claratifs simples actifs du patrimoine
            IQueryable<ElementDeclaratifPatrimoine> results = this.GetPatrimoineElementsDeclaratifsSimpleActifs();

            // Premier filtrage possible sur le parent
            if (equipementParentId.HasValue)
                results = results.Where(pe => pe.Affectations.FirstOrDefault(paf => paf.EquipementParentId != null
                                                                                 && paf.DateDebut <= DateTime.Now
                                                                                 && (paf.DateFin == null || paf.DateFin >= DateTime.Now)
                                                                                 && paf.EquipementParentId == equipementParentId) != null);

            // An element matches when it has an assignment that is current (started, and with no
            // end or an end not yet passed) and points to a loaded parent whose first heritage
            // number is not empty. That number must equal the argument once both sides are
            // upper-cased, so "ab12" and "AB12" match each other.
            if (!string.IsNullOrEmpty(numeroPatrimoine1Pere))
                results = results.Where(pe => pe.Affectations.FirstOrDefault(paf => paf.EquipementParentId != null
                                                                                 && paf.EquipementParent != null
                                                                                 && paf.DateDebut <= DateTime.Now
                                                                                 && (paf.DateFin == null || paf.DateFin >= DateTime.Now)
                                                                                 && !string.IsNullOrEmpty(paf.EquipementParent.NumeroPatrimoine1)
                                                                                 && paf.EquipementParent.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1Pere.ToUpper()) != null);

            // Same rule as the first-number filter, but compared on the parent's second heritage
            // number, with the same upper-casing on both sides.
            if (!string.IsNullOrEmpty(numeroPatrimoine2Pere))
                results = results.Where(pe => pe.Affectations.FirstOrDefault(paf => paf.EquipementParentId != null
                                                                                 && paf.EquipementParent != null
                                                                                 && paf.DateDebut <= DateTime.Now
                                                                                 && (paf.DateFin == null || paf.DateFin >= DateTime.Now)
                                                                                 && !string.IsNullOrEmpty(paf.EquipementParent.NumeroPatrimoine2)
                                                                                 && paf.EquipementParent.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2Pere.ToUpper()) != null);

            // The SIG code is not a column of the parent; it is read from the text value of a
            // characteristic whose fixed id depends on the parent's concrete type: 107 for
            // Batiment, 203 for EspaceVert, 304 for Voirie. A parent of any other type never
            // satisfies this filter. The comparison is on upper-cased text.
            if (!string.IsNullOrEmpty(codeSIGPere))
                results = results.Where(pe => pe.Affectations.FirstOrDefault(paf => paf.EquipementParentId != null
                                                                                 && paf.EquipementParent != null
                                                                                 && paf.DateDebut <= DateTime.Now
                                                                                 && (paf.DateFin == null || paf.DateFin >= DateTime.Now)
                                                                                 && ((paf.EquipementParent is Models.Patrimoine.Batiment && (paf.EquipementParent as PatrimoineEquipement).Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 107 && pc.ValeurTexte.ToUpper() == codeSIGPere.ToUpper()) != null)
                                                                                     || (paf.EquipementParent is Models.Patrimoine.EspaceVert && (paf.EquipementParent as PatrimoineEquipement).Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 203 && pc.ValeurTexte.ToUpper() == codeSIGPere.ToUpper()) != null)
                                                                                     || (paf.EquipementParent is Models.Patrimoine.Voirie && (paf.EquipementParent as PatrimoineEquipement).Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 304 && pc.ValeurTexte.ToUpper() == codeSIGPere.ToUpper()) != null)
                                                                                 )
                                                                                ) != null);
            
            // The first characteristic filter needs both an id and a non-empty value; if either is
            // missing, no filter is applied for this pair.
            if (caracteristiqueId1.HasValue && !string.IsNullOrEmpty(valeurCaracteristique1))
            {
                // This lookup runs immediately, unlike the element query being built. It only
                // finds characteristics whose category has a TypePatrimoine above Sans. If the id
                // is unknown or its category is Sans, the block below is skipped and the elements
                // are not filtered on this pair at all.
                Caracteristique caracteristique = this.Set<Caracteristique>().Where(c => c.CategorieCaracteristique.TypePatrimoine > TypePatrimoine.Sans).AsNoTracking().FirstOrDefault(c => c.Id == caracteristiqueId1);
                if (caracteristique != null)
                {
                    // The characteristic's value type decides which stored column is compared and
                    // how the text argument is read. Each branch keeps an element only if one of
                    // its characteristic values has this id and meets that branch's test.
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            DateTime date1;
                            // The value must be exactly in yyyy-MM-dd form under the invariant
                            // culture. The validity flag is captured into the query, so an
                            // unparsable value makes the filter match no element rather than being
                            // ignored.
                            bool date1Valide = DateTime.TryParseExact(valeurCaracteristique1, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date1);
                            // The stored date is truncated to its day before the comparison, so a
                            // stored time of day does not stop a match with the parsed date, which
                            // has no time part.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && date1Valide && DbFunctions.TruncateTime(pc.ValeurDate) == date1) != null);
                            break;
                        case TypeValeurCaracteristique.Time:
                            DateTime heure1;
                            // The value is parsed with the current culture's short-time pattern,
                            // and it is only valid if formatting the parsed time back as a short
                            // time gives exactly the input text. Any other spelling of the same
                            // time is rejected, and as with dates the filter then matches nothing.
                            bool heure1Valide = DateTime.TryParseExact(valeurCaracteristique1, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out heure1) && heure1.ToShortTimeString() == valeurCaracteristique1;
                            // Only the hour and minute of the stored value are compared, so the
                            // seconds and the date part of the stored value play no role.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && heure1Valide && ((DateTime)pc.ValeurDate).Hour == heure1.Hour && ((DateTime)pc.ValeurDate).Minute == heure1.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            // The argument is not parsed as a number here; the stored decimal's
                            // text form must equal the argument's text exactly.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Integer:
                        case TypeValeurCaracteristique.IntegerPositif:
                            decimal minEntier1, maxEntier1;
                            bool pairEntier1;
                            // LireEntier turns the text into a lower bound, an upper bound and a
                            // flag, and reports whether the text could be read. If it could not,
                            // the captured flag makes this filter match no element.
                            bool valideEntier1 = LireEntier(valeurCaracteristique1, out minEntier1, out maxEntier1, out pairEntier1);
                            // A stored value matches when it lies strictly between the two bounds,
                            // or sits on a bound while the flag is true. For example, bounds 10
                            // and 20 with the flag true accept 10 through 20; with the flag false
                            // only values above 10 and below 20 pass.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && valideEntier1 && (pc.ValeurNumerique > minEntier1 || (pairEntier1 && pc.ValeurNumerique == minEntier1)) && (pc.ValeurNumerique < maxEntier1 || (pairEntier1 && pc.ValeurNumerique == maxEntier1))) != null);
                            break;
                        case TypeValeurCaracteristique.Money:
                            // Money values are compared like decimals: the stored value's text
                            // form must match the argument exactly.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Percent:
                            decimal minPourcentage1, maxPourcentage1;
                            bool pairPourcentage1;
                            // Percentages are read with the same LireEntier helper and filtered
                            // with the same bound rule as integers, including the no-match result
                            // on unreadable input.
                            bool validePourcentage1 = LireEntier(valeurCaracteristique1, out minPourcentage1, out maxPourcentage1, out pairPourcentage1);
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && validePourcentage1 && (pc.ValeurNumerique > minPourcentage1 || (pairPourcentage1 && pc.ValeurNumerique == minPourcentage1)) && (pc.ValeurNumerique < maxPourcentage1 || (pairPourcentage1 && pc.ValeurNumerique == maxPourcentage1))) != null);
                            break;
                        case TypeValeurCaracteristique.List:
                        case TypeValeurCaracteristique.Boolean:
                        case TypeValeurCaracteristique.Coordinate:
                        case TypeValeurCaracteristique.CoordinateX:
                        case TypeValeurCaracteristique.CoordinateY:
                        case TypeValeurCaracteristique.Object:
                            // These types store a reference to a list entry, so the argument is
                            // taken to be that entry's id as text. For example, "42" matches a
                            // stored CaracteristiqueListeId of 42, and values without a list entry
                            // never match.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.Listing:
                            // Listing values hold several list entries per characteristic; the
                            // element matches if any one of those entries has the id given as
                            // text.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null) != null);
                            break;
                        case TypeValeurCaracteristique.String:
                        case TypeValeurCaracteristique.Email:
                        case TypeValeurCaracteristique.Phone:
                        case TypeValeurCaracteristique.ExpressionReguliere:
                        case TypeValeurCaracteristique.Label:
                            // Text-like types compare the stored text with the argument for
                            // equality without the upper-casing used in the parent and label
                            // filters. An empty stored text never matches.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique1) != null);
                            break;
                        default:
                            results = null;
                            break;
                    }
                }
            }

            // The second pair is handled exactly like the first and adds its own condition on top
            // of it, so an element must satisfy both pairs when both are supplied.
            if (caracteristiqueId2.HasValue && !string.IsNullOrEmpty(valeurCaracteristique2))
            {
                // Again an immediate lookup limited to categories above Sans; an unknown id means
                // this second pair adds no condition.
                Caracteristique caracteristique = this.Set<Caracteristique>().Where(c => c.CategorieCaracteristique.TypePatrimoine > TypePatrimoine.Sans).AsNoTracking().FirstOrDefault(c => c.Id == caracteristiqueId2);
                if (caracteristique != null)
                {
                    switch (caracteristique.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.Date:
                            DateTime date2;
                            bool date2Valide = DateTime.TryParseExact(valeurCaracteristique2, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out date2);
                            // Same day-level date comparison as for the first pair, with an
                            // unparsable yyyy-MM-dd value matching no element.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && date2Valide && DbFunctions.TruncateTime(pc.ValeurDate) == date2) != null);
                            break;
                        case TypeValeurCaracteristique.Time:
                            DateTime heure2;
                            // Same round-trip short-time check under the current culture as for
                            // the first pair.
                            bool heure2Valide = DateTime.TryParseExact(valeurCaracteristique2, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out heure2) && heure2.ToShortTimeString() == valeurCaracteristique2;
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && heure2Valide && ((DateTime)pc.ValeurDate).Hour == heure2.Hour && ((DateTime)pc.ValeurDate).Minute == heure2.Minute) != null);
                            break;
                        case TypeValeurCaracteristique.Decimal:
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Integer:
                        case TypeValeurCaracteristique.IntegerPositif:
                            decimal minEntier2, maxEntier2;
                            bool pairEntier2;
                            bool valideEntier2 = LireEntier(valeurCaracteristique2, out minEntier2, out maxEntier2, out pairEntier2);
                            // Same bound test as for the first pair: strictly inside the bounds,
                            // or equal to a bound when the flag from LireEntier is true.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && valideEntier2 && (pc.ValeurNumerique > minEntier2 || (pairEntier2 && pc.ValeurNumerique == minEntier2)) && (pc.ValeurNumerique < maxEntier2 || (pairEntier2 && pc.ValeurNumerique == maxEntier2))) != null);
                            break;
                        case TypeValeurCaracteristique.Money:
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Percent:
                            decimal minPourcentage2, maxPourcentage2;
                            bool pairPourcentage2;
                            bool validePourcentage2 = LireEntier(valeurCaracteristique2, out minPourcentage2, out maxPourcentage2, out pairPourcentage2);
                            // Percent values for the second pair use the same LireEntier bounds
                            // and inclusive-bound flag.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && validePourcentage2 && (pc.ValeurNumerique > minPourcentage2 || (pairPourcentage2 && pc.ValeurNumerique == minPourcentage2)) && (pc.ValeurNumerique < maxPourcentage2 || (pairPourcentage2 && pc.ValeurNumerique == maxPourcentage2))) != null);
                            break;
                        case TypeValeurCaracteristique.List:
                        case TypeValeurCaracteristique.Boolean:
                        case TypeValeurCaracteristique.Coordinate:
                        case TypeValeurCaracteristique.CoordinateX:
                        case TypeValeurCaracteristique.CoordinateY:
                        case TypeValeurCaracteristique.Object:
                            // Compares the stored list entry id, as text, with the second value.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.Listing:
                            // Matches when any entry of the multi-valued characteristic has the id
                            // given as the second value.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null) != null);
                            break;
                        case TypeValeurCaracteristique.String:
                        case TypeValeurCaracteristique.Email:
                        case TypeValeurCaracteristique.Phone:
                        case TypeValeurCaracteristique.ExpressionReguliere:
                        case TypeValeurCaracteristique.Label:
                            // Exact text match on the second value, with empty stored texts
                            // excluded.
                            results = results.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique2) != null);
                            break;
                        default:
                            results = null;
                            break;
                    }
                }
            }
            
            // Filtrage sur le libelleComplet
            if (!string.IsNullOrEmpty(libelleComplet))
                results = results.Where(pe => !string.IsNullOrEmpty(pe.LibelleComplet) && pe.LibelleComplet.ToUpper().Contains(libelleComplet.ToUpper()));

            // When sub-elements are requested, the filtered set built above is used as a seed for
            // a wider search instead of being returned as is.
            if (inclureSousElements)
            {
                // The candidates are all non-archived declarative elements of any kind, read
                // without tracking, with their assignments included.
                IQueryable<ElementDeclaratifPatrimoine> temp1 = this.Set<ElementDeclaratifPatrimoine>().AsNoTracking().Where(ed => !ed.Archivage).Include(ed => ed.Affectations);
                // This holds the fully filtered query so that it can be joined against the
                // candidates.
                IQueryable<ElementDeclaratifPatrimoine> temp2 = results;
                // Both join keys are the constant 1, so every candidate is paired with every
                // filtered element. A candidate is kept when the CodeComplet of its first current
                // assignment contains the CodeComplet of the paired element's first current
                // assignment. For example, a candidate coded "A/B/C" is kept for a matched element
                // coded "A/B". Only the candidate side is projected.
                results = temp1.Join(temp2, pee => 1, pe => 1, (pee, pe) => new { pee, pe })
                            .Where(h => h.pee.Affectations.FirstOrDefault(paf => paf.DateDebut <= DateTime.Now && (paf.DateFin == null || (DateTime)paf.DateFin >= DateTime.Now)).CodeComplet.Contains(h.pe.Affectations.FirstOrDefault(paf => paf.DateDebut <= DateTime.Now && (paf.DateFin == null || (DateTime)paf.DateFin > DateTime.Now)).CodeComplet))
                            .Select(h => h.pee);
            }
            // The element query is returned unexecuted, so each further operator the caller adds
            // is still composed into it.
            return results;
        }
        #endregion
    }
}
