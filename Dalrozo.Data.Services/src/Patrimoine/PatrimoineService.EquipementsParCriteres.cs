/*
 * Finds non-archived patrimoine equipment that has a type code and at least one affectation,
 * narrowed by whichever optional search criteria are supplied and, on request, replaced by the
 * equipment whose current affectation code contains one of the matched ids. A no-tracking Entity
 * Framework query with its navigation collections eager-loaded is built first. One Where clause is
 * appended per supplied criterion, so all criteria combine with AND. The query is then forced into
 * an in-memory list. Context.Initialize runs before any query and Context.Initialize(true) in the
 * finally block, so every database read happens between those two calls and callers receive an
 * IQueryable over objects already loaded.
 */
namespace Dalrozo.Data.Services.Patrimoine
{
    using System;
    using System.Linq;
    using System.Data.Entity;
    using System.Collections;
    using System.Collections.Generic;
    using System.Globalization;

    using models = Data.Models;


    public partial class PatrimoineService : Service<models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Null ids and null or empty strings switch their criterion off. The characteristic and
        /// tiers criteria apply only when both values of their pair are given. With no criteria at
        /// all, every equipment passing the base filter is returned.
        /// </summary>
        public IQueryable<models.Patrimoine.PatrimoineEquipement> GetPatrimoineEquipementsActifsByCriteres(int? typePatrimoineId, int? naturePatrimoineId, string numeroPatrimoine1,
            string numeroPatrimoine2, int? quartierId, int? secteurId, int? classificationId1, int? classificationId2, string codeSIG,
            int? caracteristiqueId1, string valeurCaracteristique1, int? caracteristiqueId2, string valeurCaracteristique2,
            int? tiersId1, int? roleId1, int? tiersId2, int? roleId2, string libelleComplet, bool inclureSousEquipements = false)
        {
            // Paired with Initialize(true) in the finally block. Each return path materializes its
            // results before leaving the try, so no deferred query is left to run after that
            // second call.
            Context.Initialize();

            try
            {
                // The base filter applies on every path, and the later clauses only narrow it.
                // Affectations.Any() drops equipment that has never been assigned, whatever the
                // other criteria are.
                var patrimoineEquipements = this.Set<models.Patrimoine.PatrimoineEquipement>().AsNoTracking().Where(p => !p.Archivage && p.CodeTypeEquipement != null && p.Affectations.Any())
                    .Include(e => e.Affectations).Include(e => e.BonsRoleTiers).Include(e => e.Adresses).Include(e => e.Classifications);

                #region REQUETE
                if (typePatrimoineId.HasValue)
                {
                    // Only the three mapped enum values can match a subclass. Any other
                    // typePatrimoineId makes every row fail, giving an empty result rather than no
                    // filter.
                    patrimoineEquipements = patrimoineEquipements.Where(pe => ((models.Patrimoine.TypePatrimoine)typePatrimoineId == models.Patrimoine.TypePatrimoine.BatimentCommunal && pe is models.Patrimoine.Batiment) ||
                                                                              ((models.Patrimoine.TypePatrimoine)typePatrimoineId == models.Patrimoine.TypePatrimoine.EspaceVert && pe is models.Patrimoine.EspaceVert) ||
                                                                              ((models.Patrimoine.TypePatrimoine)typePatrimoineId == models.Patrimoine.TypePatrimoine.Voirie && pe is models.Patrimoine.Voirie));
                }


                if (naturePatrimoineId.HasValue)
                {
                    // Equipment with no nature never matches once this criterion is given.
                    patrimoineEquipements = patrimoineEquipements.Where(pe => pe.NaturePatrimoineId != null && (int)pe.NaturePatrimoineId == (int)naturePatrimoineId);
                }

                if (!string.IsNullOrEmpty(numeroPatrimoine1))
                {
                    // Case-insensitive exact equality. Stored null or empty numbers are excluded
                    // rather than compared.
                    patrimoineEquipements = patrimoineEquipements.Where(pe => !string.IsNullOrEmpty(pe.NumeroPatrimoine1) && pe.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper());
                }

                if (!string.IsNullOrEmpty(numeroPatrimoine2))
                {
                    // Same rule as the first number, applied to the second number field.
                    patrimoineEquipements = patrimoineEquipements.Where(pe => !string.IsNullOrEmpty(pe.NumeroPatrimoine2) && pe.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper());
                }

                if (quartierId.HasValue)
                {
                    // Quartier, secteur and both classification ids all test the same
                    // Classifications collection, each as its own clause. Supplying several
                    // therefore requires the equipment to carry every one of those ids.
                    // FirstOrDefault(...) != null works as an Any test.
                    patrimoineEquipements = patrimoineEquipements.Where(pe => pe.Classifications.FirstOrDefault(pcl => pcl.ClassificationId == (int)quartierId) != null);
                }

                if (secteurId.HasValue)
                {
                    patrimoineEquipements = patrimoineEquipements.Where(pe => pe.Classifications.FirstOrDefault(pcl => pcl.ClassificationId == (int)secteurId) != null);
                }

                if (classificationId1.HasValue)
                {
                    patrimoineEquipements = patrimoineEquipements.Where(pe => pe.Classifications.FirstOrDefault(pcl => pcl.ClassificationId == (int)classificationId1) != null);
                }

                if (classificationId2.HasValue)
                {
                    patrimoineEquipements = patrimoineEquipements.Where(pe => pe.Classifications.FirstOrDefault(pcl => pcl.ClassificationId == (int)classificationId2) != null);
                }

                if (!string.IsNullOrEmpty(codeSIG))
                {
                    // The characteristic id that holds the code depends on the equipment subclass,
                    // and equipment of any other subclass never matches. The comparison ignores
                    // case.
                    patrimoineEquipements = patrimoineEquipements.Where(pe => (pe is models.Patrimoine.Batiment &&
                                                (pe.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 107 && pc.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null) ||
                                             (pe is models.Patrimoine.EspaceVert &&
                                                (pe.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 203 && pc.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)) ||
                                             (pe is models.Patrimoine.Voirie &&
                                                (pe.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 304 && pc.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null))));
                }


                // A characteristic id without a value, or a value without an id, is ignored
                // entirely.
                if (caracteristiqueId1.HasValue && !string.IsNullOrEmpty(valeurCaracteristique1))
                {
                    // The lookup only sees characteristics whose category has a TypePatrimoine
                    // above zero. An unknown or excluded id leaves the query unfiltered, not
                    // empty.
                    var caracteristique = this.Set<models.Commun.Caracteristique>().Where(c => (int)c.CategorieCaracteristique.TypePatrimoine > 0).AsNoTracking().FirstOrDefault(c => c.Id == caracteristiqueId1);
                    if (caracteristique != null)
                    {
                        // The expected format of valeurCaracteristique1 depends on the
                        // characteristic's value type. Dates, times and whole numbers are compared
                        // as parsed values; the other cases compare against the stored value
                        // rendered as a string.
                        DateTime date1, heure1;
                        // The round-trip test keeps only text that parses and formats back to
                        // exactly the same string.
                        var dateValide1 = DateTime.TryParseExact(valeurCaracteristique1, "yyyy-MM-dd", CultureInfo.CurrentCulture, DateTimeStyles.None, out date1) && date1.ToString("yyyy-MM-dd") == valeurCaracteristique1;
                        // The pattern comes from the current culture, so callers must format the
                        // time the same way. For example, where the short pattern is HH:mm, the
                        // input 14:05 is accepted.
                        var heureValide1 = DateTime.TryParseExact(valeurCaracteristique1, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out heure1) && heure1.ToShortTimeString() == valeurCaracteristique1;
                        // When parsing fails, heure1 keeps its default value and these are both
                        // zero. The DATETIME clause is still guarded by heureValide1.
                        int heures1 = heure1.Hour, minutes1 = heure1.Minute;
                        decimal min1, max1;
                        bool pair1;
                        // Only the outputs are used below: min and max bound the stored number,
                        // and pair chooses inclusive bounds when true and exclusive bounds when
                        // false.
                        var entierValide1 = LireEntier(valeurCaracteristique1, out min1, out max1, out pair1);
                        switch (caracteristique.TypeValeurCaracteristique)
                        {
                            case models.Commun.TypeValeurCaracteristique.DATE:
                                // The validity flag sits inside the lambda, so a malformed date
                                // returns no rows instead of dropping the filter. TruncateTime
                                // lets a stored value at any hour of that day match.
                                patrimoineEquipements = patrimoineEquipements.Where(e => dateValide1 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && DbFunctions.TruncateTime(pc.ValeurDate) == date1) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.DATETIME:
                                // Only the hour and minute are compared. The stored date part is
                                // ignored, so input parsed as 14:05 matches 14:05 on any day.
                                patrimoineEquipements = patrimoineEquipements.Where(e => heureValide1 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurDate != null && ((DateTime)pc.ValeurDate).Hour == heures1 && ((DateTime)pc.ValeurDate).Minute == minutes1) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.DECIMAL:
                                // This is a text comparison, so the input must be written exactly
                                // as the stored number renders. For example, 2.5 does not match a
                                // value rendered as 2.50.
                                patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique1) != null);
                                break;
                            // Trace with min 2 and max 3: a stored 2 or 3 matches only when pair
                            // is true, while 2.5 matches either way. Input that LireEntier rejects
                            // returns no rows.
                            case models.Commun.TypeValeurCaracteristique.ENTIER:
                            case models.Commun.TypeValeurCaracteristique.INTERVALLEENTIER:
                                // Stored values are rounded half to even, so a stored 2.5 is compared
                                // as "2" and a stored 3.5 as "4".
                                patrimoineEquipements = patrimoineEquipements.Where(e => entierValide1 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && ((pair1 && pc.ValeurNumerique >= min1 && pc.ValeurNumerique <= max1) || (!pair1 && pc.ValeurNumerique > min1 && pc.ValeurNumerique < max1))) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.INTERVALLEDECIMAL:
                                // Uses the same exact-text test as DECIMAL, not a bound check.
                                patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique1) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.HEURE:
                                // HEURE is tested against ValeurNumerique with the integer bounds,
                                // not against ValeurDate as DATETIME is. Its input must therefore
                                // pass LireEntier rather than the time pattern.
                                patrimoineEquipements = patrimoineEquipements.Where(e => entierValide1 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.ValeurNumerique != null && ((pair1 && pc.ValeurNumerique >= min1 && pc.ValeurNumerique <= max1) || (!pair1 && pc.ValeurNumerique > min1 && pc.ValeurNumerique < max1))) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.BOOLEEN:
                            case models.Commun.TypeValeurCaracteristique.LISTE:
                            case models.Commun.TypeValeurCaracteristique.LISTE_RESSOURCE:
                            case models.Commun.TypeValeurCaracteristique.LISTE_EQUIPEMENT:
                            case models.Commun.TypeValeurCaracteristique.LISTE_EQUIPEMENT_EQUIPEMENT:
                            case models.Commun.TypeValeurCaracteristique.LISTE_RESSOURCE_RESSOURCE:
                                // BOOLEEN and the list types all compare the chosen list item id
                                // as text. The input must be that id in digits, such as 12, not
                                // the item's label.
                                patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.DOUBLELISTESELECTION:
                                // For multi-selection, the equipment matches when any one of its
                                // selected items carries that id.
                                patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && pc.EquipementValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique1) != null) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.TEXTE:
                            case models.Commun.TypeValeurCaracteristique.TEXTELONG:
                            case models.Commun.TypeValeurCaracteristique.TEXTERICHE:
                            case models.Commun.TypeValeurCaracteristique.TEXTETAG:
                            case models.Commun.TypeValeurCaracteristique.URL:
                                // Unlike the number and label filters, no ToUpper is applied here.
                                // Stored empty text never matches.
                                patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId1 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique1) != null);
                                break;
                            default:
                                patrimoineEquipements = null;
                                break;
                        }
                    }
                }

                // The second characteristic criterion repeats the first one's rules as separate
                // clauses, so both must hold. Naming the same characteristic twice with two values
                // needs a row matching each value.
                if (caracteristiqueId2.HasValue && !string.IsNullOrEmpty(valeurCaracteristique2))
                {
                    var caracteristique = this.Set<models.Commun.Caracteristique>().Where(c => (int)c.CategorieCaracteristique.TypePatrimoine > 0).AsNoTracking().FirstOrDefault(c => c.Id == caracteristiqueId2);
                    if (caracteristique != null)
                    {
                        DateTime date2, heure2;
                        var dateValide2 = DateTime.TryParseExact(valeurCaracteristique2, "yyyy-MM-dd", CultureInfo.CurrentCulture, DateTimeStyles.None, out date2) && date2.ToString("yyyy-MM-dd") == valeurCaracteristique2;
                        var heureValide2 = DateTime.TryParseExact(valeurCaracteristique2, CultureInfo.CurrentCulture.DateTimeFormat.ShortTimePattern, CultureInfo.CurrentCulture, DateTimeStyles.None, out heure2) && heure2.ToShortTimeString() == valeurCaracteristique2;
                        int heures2 = heure2.Hour, minutes2 = heure2.Minute;
                        decimal min2, max2;
                        bool pair2;
                        var entierValide2 = LireEntier(valeurCaracteristique2, out min2, out max2, out pair2);
                        switch (caracteristique.TypeValeurCaracteristique)
                        {
                            case models.Commun.TypeValeurCaracteristique.DATE:
                                patrimoineEquipements = patrimoineEquipements.Where(e => dateValide2 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && DbFunctions.TruncateTime(pc.ValeurDate) == date2) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.DATETIME:
                                patrimoineEquipements = patrimoineEquipements.Where(e => heureValide2 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurDate != null && ((DateTime)pc.ValeurDate).Hour == heures2 && ((DateTime)pc.ValeurDate).Minute == minutes2) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.DECIMAL:
                                patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique2) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.ENTIER:
                            case models.Commun.TypeValeurCaracteristique.INTERVALLEENTIER:
                                patrimoineEquipements = patrimoineEquipements.Where(e => entierValide2 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && ((pair2 && pc.ValeurNumerique >= min2 && pc.ValeurNumerique <= max2) || (!pair2 && pc.ValeurNumerique > min2 && pc.ValeurNumerique < max2))) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.INTERVALLEDECIMAL:
                                patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && ((decimal)pc.ValeurNumerique).ToString() == valeurCaracteristique2) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.HEURE:
                                patrimoineEquipements = patrimoineEquipements.Where(e => entierValide2 && e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.ValeurNumerique != null && ((pair2 && pc.ValeurNumerique >= min2 && pc.ValeurNumerique <= max2) || (!pair2 && pc.ValeurNumerique > min2 && pc.ValeurNumerique < max2))) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.BOOLEEN:
                            case models.Commun.TypeValeurCaracteristique.LISTE:
                            case models.Commun.TypeValeurCaracteristique.LISTE_RESSOURCE:
                            case models.Commun.TypeValeurCaracteristique.LISTE_EQUIPEMENT:
                            case models.Commun.TypeValeurCaracteristique.LISTE_EQUIPEMENT_EQUIPEMENT:
                            case models.Commun.TypeValeurCaracteristique.LISTE_RESSOURCE_RESSOURCE:
                                patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.CaracteristiqueListeId != null && pc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.DOUBLELISTESELECTION:
                                patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && pc.EquipementValeurCaracteristiqueListes.FirstOrDefault(evc => evc.CaracteristiqueListeId.ToString() == valeurCaracteristique2) != null) != null);
                                break;
                            case models.Commun.TypeValeurCaracteristique.TEXTE:
                            case models.Commun.TypeValeurCaracteristique.TEXTELONG:
                            case models.Commun.TypeValeurCaracteristique.TEXTERICHE:
                            case models.Commun.TypeValeurCaracteristique.TEXTETAG:
                            case models.Commun.TypeValeurCaracteristique.URL:
                                patrimoineEquipements = patrimoineEquipements.Where(e => e.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == caracteristiqueId2 && !string.IsNullOrEmpty(pc.ValeurTexte) && pc.ValeurTexte == valeurCaracteristique2) != null);
                                break;
                            default:
                                patrimoineEquipements = null;
                                break;
                        }
                    }
                }

                if (tiersId1.HasValue && roleId1.HasValue)
                {
                    // The tiers and the role must sit on the same BonsRoleTiers row. A tiers
                    // holding the role only through another row does not match.
                    patrimoineEquipements = patrimoineEquipements.Where(pe => pe.BonsRoleTiers.FirstOrDefault(brt => brt.TiersId == (int)tiersId1 && (int)brt.RoleId == (int)roleId1) != null);
                }
                if (tiersId2.HasValue && roleId2.HasValue)
                {
                    // Checked independently of the first pair, so it may be satisfied by a
                    // different row.
                    patrimoineEquipements = patrimoineEquipements.Where(pe => pe.BonsRoleTiers.FirstOrDefault(brt => brt.TiersId == (int)tiersId2 && (int)brt.RoleId == (int)roleId2) != null);
                }

                if (!string.IsNullOrEmpty(libelleComplet))
                {
                    // Case-insensitive substring search. For example, the input ecole matches a
                    // label containing ECOLE anywhere.
                    patrimoineEquipements = patrimoineEquipements.Where(pe => !string.IsNullOrEmpty(pe.LibelleComplet) && pe.LibelleComplet.ToUpper().Contains(libelleComplet.ToUpper()));
                }
                #endregion

                // In this mode, matches are swapped for the equipment found through current
                // affectations. A matched equipment comes back only if one of those affectations
                // points at it.
                if (inclureSousEquipements)
                {
                    // Count() runs the filtered query once, and the foreach below runs it a second
                    // time.
                    if (patrimoineEquipements.Count() > 0)
                    {
                        // All affectations current at this moment are loaded into memory, with
                        // both bounds inclusive and a null end date treated as open-ended.
                        var affectations = this.Set<models.Patrimoine.PatrimoineAffectation>().Where(paf => paf.DateDebut <= DateTime.Now && (paf.DateFin == null || (DateTime)paf.DateFin >= DateTime.Now)).ToList();

                        IEnumerable<int> patIds = null;
                        foreach (var pe in patrimoineEquipements)
                        {
                            // The dots delimit the id. For Id 42, a CodeComplet containing .42.
                            // matches, but one containing only .142. or .420. does not.
                            var codeComplet = $".{pe.Id}.";
                            if (patIds == null)
                            {
                                // With a single matched equipment this list is used as it is and
                                // can repeat an id. Union in later iterations removes duplicates.
                                patIds = affectations.Where(paf => paf.CodeComplet.Contains(codeComplet)).Select(paf => paf.PatrimoineId).ToList();
                            }
                            else
                            {
                                patIds = patIds.Union(affectations.Where(paf => paf.CodeComplet.Contains(codeComplet)).Select(paf => paf.PatrimoineId).ToList());
                            }
                        }

                        // This loads every non-archived typed equipment into memory for the join,
                        // without the Affectations.Any filter used by the search itself.
                        var listsousequip = Set<models.Patrimoine.PatrimoineEquipement>().AsNoTracking().Where(p => !p.Archivage && p.CodeTypeEquipement != null)
                        .Include(e => e.Affectations).Include(e => e.BonsRoleTiers).Include(e => e.Adresses).Include(e => e.Classifications).ToList();

                        // The join runs in memory, and results follow the order of patIds. An id
                        // with no loaded equipment, for example an archived one, is dropped.
                        patrimoineEquipements = patIds.Join(listsousequip, patIds2 => patIds2, res3 => res3.Id, (patIds2, res3) => res3).ToList().AsQueryable();
                    }
                    else
                    {
                        // With no match, an empty in-memory sequence is returned and the
                        // affectation and equipment loads are skipped.
                        patrimoineEquipements = new List<models.Patrimoine.PatrimoineEquipement>().AsQueryable();
                    }
                }
                else
                {
                    // ToList runs the query here, inside the try, so execution happens before the
                    // context is re-initialized in finally.
                    patrimoineEquipements = patrimoineEquipements.ToList().AsQueryable();
                }

                return patrimoineEquipements;
            }
            finally
            {
                // Runs on every exit from the try, including when a query throws.
                Context.Initialize(true);
            }
        }
    }
}
