/*
 * Builds and runs a search over non-archived ElementDeclaratifPatrimoine rows, narrowing one query
 * step by step with optional criteria on the element's current parent assignment, on up to two
 * characteristic values and on its full label. Each criterion applies only when its argument is
 * given. The characteristic criteria first read the characteristic's definition, so the comparison
 * fits its value type. When asked, the result is then replaced by the elements whose current
 * assignment code contains that of a matched element. The query runs between
 * Context.Initialize(false) and Context.Initialize(true), and the caller gets the already loaded
 * rows wrapped as a queryable.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Globalization;
using System.Linq;
using System.Web;
namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// All filters added below are combined with AND, so an element must meet every supplied
        /// criterion. Null or empty arguments add nothing, and with none given the method returns
        /// all non-archived elements. inclureSousElements is applied last, after every other
        /// filter.
        /// </summary>
        public IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsActifsByCriteres(int? equipementParentId, string numeroPatrimoine1Pere, string numeroPatrimoine2Pere, string codeSIGPere, int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2, string libelleComplet, bool inclureSousElements = false)
        {

            // Called with false before any query is built and with true only after the results are
            // loaded, so all database work in between runs under the setting made here.
            Context.Initialize(false);

            // AsNoTracking makes this a read-only query whose elements are not tracked for saving
            // changes. Each element comes with its Affectations and BonsRoleTiers loaded.
            IQueryable<ElementDeclaratifPatrimoine> pes = Set<ElementDeclaratifPatrimoine>().AsNoTracking().Where(ed => ed.Archivage == false).Include(ed => ed.Affectations).Include(e => e.BonsRoleTiers);

            if (equipementParentId != null)
            {
                // An element matches when at least one assignment is current, meaning it has
                // started and has no end date or ends now or later, and points to the given
                // parent. FirstOrDefault(...) != null acts here as an any-match test.
                pes = pes.Where(pe => pe.Affectations.FirstOrDefault(paf => paf.EquipementParentId != null && paf.DateDebut <= DateTime.Now && (paf.DateFin == null || paf.DateFin >= DateTime.Now) && paf.EquipementParentId == equipementParentId) != null);
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine1Pere))
            {
                // Same current-assignment test, comparing the parent's NumeroPatrimoine1 after
                // upper-casing both sides, so "ab12" finds "AB12". Parents with an empty number
                // never match.
                pes = pes.Where(pe => pe.Affectations.FirstOrDefault(paf => paf.EquipementParentId != null && paf.EquipementParent != null && paf.DateDebut <= DateTime.Now && (paf.DateFin == null || paf.DateFin >= DateTime.Now) && !string.IsNullOrEmpty(paf.EquipementParent.NumeroPatrimoine1) && paf.EquipementParent.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1Pere.ToUpper()) != null);

            }

            if (!string.IsNullOrEmpty(numeroPatrimoine2Pere))
            {
                // Same test as above, applied to the parent's NumeroPatrimoine2.
                pes = pes.Where(pe => pe.Affectations.FirstOrDefault(paf => paf.EquipementParentId != null && paf.EquipementParent != null && paf.DateDebut <= DateTime.Now && (paf.DateFin == null || paf.DateFin >= DateTime.Now) && !string.IsNullOrEmpty(paf.EquipementParent.NumeroPatrimoine2) && paf.EquipementParent.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2Pere.ToUpper()) != null);
            }

            if (!string.IsNullOrEmpty(codeSIGPere))
            {
                // The SIG code is not a column of the parent but a text characteristic whose id
                // depends on the parent's type: 107 for Batiment, 203 for EspaceVert and 304 for
                // Voirie. A parent of any other type never matches. The comparison ignores case
                // through ToUpper.
                pes = pes.Where(pe => pe.Affectations.FirstOrDefault(paf => paf.EquipementParentId != null && paf.EquipementParent != null && paf.DateDebut <= DateTime.Now && (paf.DateFin == null || paf.DateFin >= DateTime.Now) &&
                    (((paf.EquipementParent is Models.Patrimoine.Batiment) && (paf.EquipementParent as PatrimoineEquipement).Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 107 && pc.ValeurTexte.ToUpper() == codeSIGPere.ToUpper()) != null)
                    || ((paf.EquipementParent is Models.Patrimoine.EspaceVert) && (paf.EquipementParent as PatrimoineEquipement).Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 203 && pc.ValeurTexte.ToUpper() == codeSIGPere.ToUpper()) != null)
                    || ((paf.EquipementParent is Models.Patrimoine.Voirie) && (paf.EquipementParent as PatrimoineEquipement).Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 304 && pc.ValeurTexte.ToUpper() == codeSIGPere.ToUpper()) != null)
                    )) != null);

            }


            #region Critères optionnels pour les caractéristiques du patrimoine


            // Applied only when both the id and the value are given. A value without an id, or an
            // id without a value, is ignored.
            if (caracteristiqueId1 != null && !String.IsNullOrEmpty(valeurCaracteristique1))
            {
                // This lookup runs at once, apart from the main query. Only characteristics whose
                // category has TypePatrimoine above zero are found. If none has this id, no filter
                // is added and the criterion is dropped without notice.
                Caracteristique carCritere1 = Set<Caracteristique>().Where(c => c.CategorieCaracteristique.TypePatrimoine > 0).AsNoTracking().FirstOrDefault(c => c.Id == caracteristiqueId1);

                if (carCritere1 != null)
                {
                    // The value type decides which stored column is compared and how the search
                    // text is read.
                    switch (carCritere1.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.DATE:
                            DateTime dateCritere1;
                            // The text must be exactly yyyy-MM-dd. The match covers the whole day,
                            // from midnight of that date up to but not including midnight of the
                            // next, so a stored value at 14:30 on that date still matches.
                            bool dateValide1 = DateTime.TryParseExact(valeurCaracteristique1, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateCritere1);
                            DateTime dateFin1 = dateCritere1.AddDays(1);
                            // If parsing failed, dateValide1 is false inside the predicate, so the
                            // query returns no element instead of ignoring the criterion.
                            pes = pes.Where(e => dateValide1 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && pc.ValeurDate >= dateCritere1 && pc.ValeurDate < dateFin1) != null);
                            break;
                        case TypeValeurCaracteristique.HEURE:
                            DateTime heureCritere1;
                            // Parsed with the current culture's short time pattern, so the
                            // accepted text depends on the running thread's culture. Only hour and
                            // minute are compared, and the date part of the stored value is
                            // ignored.
                            bool heureValide1 = DateTime.TryParseExact(valeurCaracteristique1, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out heureCritere1);
                            int heure1 = heureCritere1.Hour, minute1 = heureCritere1.Minute;
                            // An unparsable time makes heureValide1 false and empties the result.
                            pes = pes.Where(e => heureValide1 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && ((DateTime)pc.ValeurDate).Hour == heure1 && ((DateTime)pc.ValeurDate).Minute == minute1) != null);
                            break;
                        case TypeValeurCaracteristique.ENTIER:
                            // Compares the text form of the stored decimal with the search text,
                            // so the match depends on exact wording rather than numeric value.
                            pes = pes.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.FONCTION:
                        case TypeValeurCaracteristique.FONCTIONCOUT:
                            // The stored value is rounded to the nearest integer, with halves going to
                            // the even one: 2.5 gives "2" and 3.5 gives "4". The search value must
                            // therefore be the rounded integer text.
                            decimal minFonction1, maxFonction1;
                            bool pairFonction1;
                            // LireEntier returns whether the text could be read and fills the two
                            // bounds and the pair flag. An unreadable value empties the result
                            // through valideFonction1.
                            bool valideFonction1 = LireEntier(valeurCaracteristique1, out minFonction1, out maxFonction1, out pairFonction1);
                            // A stored value matches when it lies strictly between the two bounds.
                            // The bounds themselves count only when the pair flag is set.
                            pes = pes.Where(e => valideFonction1 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && (pc.ValeurNumerique > minFonction1 || (pairFonction1 && pc.ValeurNumerique == minFonction1)) && (pc.ValeurNumerique < maxFonction1 || (pairFonction1 && pc.ValeurNumerique == maxFonction1))) != null);
                            break;
                        case TypeValeurCaracteristique.COUT:
                            // Same exact text comparison as for ENTIER.
                            pes = pes.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.ENTIERTEXTE:
                            decimal minEntierTexte1, maxEntierTexte1;
                            bool pairEntierTexte1;
                            bool valideEntierTexte1 = LireEntier(valeurCaracteristique1, out minEntierTexte1, out maxEntierTexte1, out pairEntierTexte1);
                            // Same bound test as in the FONCTION case, applied to the
                            // characteristic's numeric value.
                            pes = pes.Where(e => valideEntierTexte1 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && (pc.ValeurNumerique > minEntierTexte1 || (pairEntierTexte1 && pc.ValeurNumerique == minEntierTexte1)) && (pc.ValeurNumerique < maxEntierTexte1 || (pairEntierTexte1 && pc.ValeurNumerique == maxEntierTexte1))) != null);
                            break;
                        case TypeValeurCaracteristique.LISTEDEROULANTE:
                        case TypeValeurCaracteristique.ICONE:
                        case TypeValeurCaracteristique.RADIOBUTTON:
                        case TypeValeurCaracteristique.ARRETFRAIS_EQUIPEMENT:
                        case TypeValeurCaracteristique.ARRETFRAIS_TIERS:
                        case TypeValeurCaracteristique.ARRETFRAIS_PATRIMOINE:
                            // For single-choice types, the search text is the id of the selected
                            // list entry. The element's CaracteristiqueListeId is turned into text
                            // and compared with it.
                            pes = pes.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null);
                            break;
                        case TypeValeurCaracteristique.CHECKBOX:
                            // A checkbox characteristic holds several selected entries in
                            // ElementDeclaratifValeurCaracteristiqueListes. The element matches
                            // when any of them has the given id.
                            pes = pes.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null) != null);
                            break;
                        case TypeValeurCaracteristique.CHAINEAC:
                        case TypeValeurCaracteristique.TEXTE:
                        case TypeValeurCaracteristique.EMAIL:
                        case TypeValeurCaracteristique.URL:
                        case TypeValeurCaracteristique.EQUIPEMENT:
                            // Exact comparison with no upper-casing, unlike the parent and label
                            // searches. An element with an empty value never matches.
                            pes = pes.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique1) != null);
                            break;

                        default:
                            // A value type not listed above yields an always-false predicate, so
                            // the whole search returns nothing.
                            pes = pes.Where(e => false);
                            break;

                    }
                }
            }

            // Second characteristic criterion, built the same way as the first and added on top of
            // it, so an element must satisfy both.
            if (caracteristiqueId2 != null && !String.IsNullOrEmpty(valeurCaracteristique2))
            {

                // Same lookup as for the first criterion. An unknown id drops this criterion.
                Caracteristique carCritere2 = Set<Caracteristique>().Where(c => c.CategorieCaracteristique.TypePatrimoine > 0).AsNoTracking().FirstOrDefault(c => c.Id == caracteristiqueId2);

                if (carCritere2 != null)
                {
                    switch (carCritere2.TypeValeurCaracteristique)
                    {
                        case TypeValeurCaracteristique.DATE:
                            DateTime dateCritere2;
                            // Same whole-day range and failure rule as for the first criterion.
                            bool dateValide2 = DateTime.TryParseExact(valeurCaracteristique2, "yyyy-MM-dd", CultureInfo.InvariantCulture, DateTimeStyles.None, out dateCritere2);
                            DateTime dateFin2 = dateCritere2.AddDays(1);
                            pes = pes.Where(e => dateValide2 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && pc.ValeurDate >= dateCritere2 && pc.ValeurDate < dateFin2) != null);
                            break;
                        case TypeValeurCaracteristique.HEURE:
                            DateTime heureCritere2;
                            // Same culture-dependent time parsing as for the first criterion. A
                            // failed parse empties the result.
                            bool heureValide2 = DateTime.TryParseExact(valeurCaracteristique2, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out heureCritere2);
                            int heure2 = heureCritere2.Hour, minute2 = heureCritere2.Minute;
                            pes = pes.Where(e => heureValide2 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && ((DateTime)pc.ValeurDate).Hour == heure2 && ((DateTime)pc.ValeurDate).Minute == minute2) != null);
                            break;
                        case TypeValeurCaracteristique.ENTIER:
                            pes = pes.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.FONCTION:
                        case TypeValeurCaracteristique.FONCTIONCOUT:
                            decimal minFonction2, maxFonction2;
                            bool pairFonction2;
                            // Same bound test and rounding rule as the first criterion's FONCTION
                            // case.
                            bool valideFonction2 = LireEntier(valeurCaracteristique2, out minFonction2, out maxFonction2, out pairFonction2);
                            pes = pes.Where(e => valideFonction2 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && (pc.ValeurNumerique > minFonction2 || (pairFonction2 && pc.ValeurNumerique == minFonction2)) && (pc.ValeurNumerique < maxFonction2 || (pairFonction2 && pc.ValeurNumerique == maxFonction2))) != null);
                            break;
                        case TypeValeurCaracteristique.COUT:
                            pes = pes.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.ENTIERTEXTE:
                            decimal minEntierTexte2, maxEntierTexte2;
                            bool pairEntierTexte2;
                            bool valideEntierTexte2 = LireEntier(valeurCaracteristique2, out minEntierTexte2, out maxEntierTexte2, out pairEntierTexte2);
                            pes = pes.Where(e => valideEntierTexte2 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && (pc.ValeurNumerique > minEntierTexte2 || (pairEntierTexte2 && pc.ValeurNumerique == minEntierTexte2)) && (pc.ValeurNumerique < maxEntierTexte2 || (pairEntierTexte2 && pc.ValeurNumerique == maxEntierTexte2))) != null);
                            break;
                        case TypeValeurCaracteristique.LISTEDEROULANTE:
                        case TypeValeurCaracteristique.ICONE:
                        case TypeValeurCaracteristique.RADIOBUTTON:
                        case TypeValeurCaracteristique.ARRETFRAIS_EQUIPEMENT:
                        case TypeValeurCaracteristique.ARRETFRAIS_TIERS:
                        case TypeValeurCaracteristique.ARRETFRAIS_PATRIMOINE:
                            pes = pes.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null);
                            break;
                        case TypeValeurCaracteristique.CHECKBOX:
                            pes = pes.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null) != null);
                            break;
                        case TypeValeurCaracteristique.CHAINEAC:
                        case TypeValeurCaracteristique.TEXTE:
                        case TypeValeurCaracteristique.EMAIL:
                        case TypeValeurCaracteristique.URL:
                        case TypeValeurCaracteristique.EQUIPEMENT:
                            pes = pes.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique2) != null);
                            break;

                        default:
                            // An unlisted value type empties the result here too.
                            pes = pes.Where(e => false);
                            break;

                    }

                }
            }
            #endregion

            // Recherche par libelle utilisateur
            if (!string.IsNullOrEmpty(libelleComplet))
            {
                // Case-insensitive substring search on LibelleComplet. Elements with an empty
                // label are excluded.
                pes = pes.Where(pe => !string.IsNullOrEmpty(pe.LibelleComplet) && pe.LibelleComplet.ToUpper().Contains(libelleComplet.ToUpper()));
            }

            #region Inclusion des sous-éléments déclaratifs
            // Placed after all filters, so pes here holds only the matched elements.
            if (inclureSousElements == true)
            {
                // Candidates come from all non-archived elements, whatever the filters above. Only
                // Affectations are included, so BonsRoleTiers is not loaded on these rows.
                var pesChilds = Set<ElementDeclaratifPatrimoine>().AsNoTracking().Where(ed => ed.Archivage == false).Include(ed => ed.Affectations);

                // join on 1 equals 1 pairs every candidate with every matched element. A candidate
                // is kept when the CodeComplet of its first current assignment contains that of a
                // matched element's first current assignment, so A.1.3 is kept under A.1. This is
                // a substring test, not a prefix test, so B.A.1 would be kept too. A candidate
                // that matches several elements is returned once per match, and the result holds
                // only candidates.
                pes = from pee in pesChilds
                      join pe in pes on 1 equals 1
                      where pee.Affectations.FirstOrDefault(paf => paf.DateDebut <= DateTime.Now && (paf.DateFin == null || paf.DateFin >= DateTime.Now)).CodeComplet.Contains(pe.Affectations.FirstOrDefault(paf => paf.DateDebut <= DateTime.Now && (paf.DateFin == null || paf.DateFin > DateTime.Now)).CodeComplet)
                      select pee;
            }
            #endregion

            // ToList runs the database query here, before Context.Initialize(true). The returned
            // queryable wraps the loaded list, so any operators the caller adds run in memory.
            pes = pes.ToList().AsQueryable();

            Context.Initialize(true);

            return pes;           
        }


    }
}
