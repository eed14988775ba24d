/*
 * Searches active equipment records by optional criteria, and loads active declarative elements as
 * a list or by id. The equipment search stacks a filter for each criterion that is set. It can
 * then swap the matches for the records found through current assignment paths. Methods that call
 * Context.Initialize(false) run their queries before Context.Initialize(true) is called again. The
 * "Simple" variants skip that call and the Include calls, so they return deferred queries without
 * the related collections.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Dalrozo.Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
    {


        /// <summary>
        /// Criteria left null or empty add no filter. Only these criteria are read: the type,
        /// nature, code SIG, the two numbers and the full label. The characteristic,
        /// classification, location and third-party arguments are not used.
        /// </summary>
        public IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsSimpleActifsByCriteres(
            int? typePatrimoineId,
            int? naturePatrimoineId,
            string numeroPatrimoine1,
            string numeroPatrimoine2,
            int? quartierId,
            int? secteurId,
            int? classificationId1,
            int? classificationId2,
            string codeSIG,
            int? caracteristiqueId1,
            string valeurCaracteristique1,
            int? caracteristiqueId2,
            string valeurCaracteristique2,
            int? tiersId1,
            int? roleId1,
            int? tiersId2,
            int? roleId2,
            string libelleComplet,
            bool inclureSousEquipements = false)
        {

            int? _typePatrimoineId = typePatrimoineId;
            string _codeSIG = codeSIG;
            int? _naturePatrimoineId = naturePatrimoineId;
            string _numeroPatrimoine1 = numeroPatrimoine1;
            string _numeroPatrimoine2 = numeroPatrimoine2;
            string _libelleComplet = libelleComplet;

            // The finally block pairs this call with Initialize(true), even when a query throws.
            Context.Initialize(false);

            try
            {
                var result = this.Set<PatrimoineEquipement>()
                    .AsNoTracking()
                    .Where(p => !p.Archivage && p.CodeTypeEquipement != null && p.Affectations.Any()); // pour ne récupérer que les équipements et pas les espaces verts, voiries et batiments

                // The id is cast to TypePatrimoine and only Batiment, EspaceVert and Voirie can
                // match. Any other value filters out every row.
                if (_typePatrimoineId != null)
                    result = result.Where(pe =>
                        ((TypePatrimoine)_typePatrimoineId == TypePatrimoine.Batiment && pe is Models.Patrimoine.Batiment) ||
                        ((TypePatrimoine)_typePatrimoineId == TypePatrimoine.EspaceVert && pe is Models.Patrimoine.EspaceVert) ||
                        ((TypePatrimoine)_typePatrimoineId == TypePatrimoine.Voirie && pe is Models.Patrimoine.Voirie));

                // Each subtype keeps its code SIG in a different characteristic id. The value is
                // compared in upper case, so "ab12" matches "AB12".
                if (!string.IsNullOrEmpty(_codeSIG))
                    result = result.Where(pe =>
                        (pe is Models.Patrimoine.Batiment &&
                            pe.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 107 && pc.ValeurTexte.ToUpper() == _codeSIG.ToUpper()) != null) ||
                        (pe is Models.Patrimoine.EspaceVert &&
                            pe.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 203 && pc.ValeurTexte.ToUpper() == _codeSIG.ToUpper()) != null) ||
                        (pe is Models.Patrimoine.Voirie &&
                            pe.Caracteristiques.FirstOrDefault(pc => pc.CaracteristiqueId == 304 && pc.ValeurTexte.ToUpper() == _codeSIG.ToUpper()) != null));


                if (_naturePatrimoineId != null)
                    result = result.Where(pe => pe.NaturePatrimoineId != null && pe.NaturePatrimoineId == _naturePatrimoineId);

                // The match is exact and ignores case. Records with a null or empty number are
                // dropped.
                if (!string.IsNullOrEmpty(_numeroPatrimoine1))
                    result = result.Where(pe => !string.IsNullOrEmpty(pe.NumeroPatrimoine1) && pe.NumeroPatrimoine1.ToUpper() == _numeroPatrimoine1.ToUpper());

                if (!string.IsNullOrEmpty(_numeroPatrimoine2))
                    result = result.Where(pe => !string.IsNullOrEmpty(pe.NumeroPatrimoine2) && pe.NumeroPatrimoine2.ToUpper() == _numeroPatrimoine2.ToUpper());

                // Unlike the number filters, the label only has to contain the text, ignoring
                // case. For example, "parc" matches "GRAND PARC".
                if (!string.IsNullOrEmpty(_libelleComplet))
                    result = result.Where(pe => !string.IsNullOrEmpty(pe.LibelleComplet) && pe.LibelleComplet.ToUpper().Contains(_libelleComplet.ToUpper()));

                // This branch runs the filtered query first, then replaces its result with the
                // records reached through current assignments.
                if (inclureSousEquipements == true)
                {
                    // première récupération des équipements simple
                    List<PatrimoineEquipement> equipements = result.ToList();
                    // If nothing matched, the result is returned as the unexecuted, filtered
                    // query.
                    if (equipements.Count > 0)
                    {
                        // pour remonter les sous-équipements
                        List<PatrimoineAffectation> affectations = this.Set<PatrimoineAffectation>()
                           .Where(paf => paf.DateDebut <= DateTime.Now && ((paf.DateFin == null) || (paf.DateFin != null && paf.DateFin >= DateTime.Now))).ToList();

                        IEnumerable<int> patIds = null;
                        foreach (PatrimoineEquipement peq in equipements)
                        {
                            // The dots around the id stop partial number matches. Id 42 matches a
                            // code containing ".42." but not ".142.".
                            string refEquipement = $".{peq.Id}.";

                            // Union merges the ids found for each equipment and removes
                            // duplicates.
                            if (patIds == null)
                                patIds = affectations.Where(paf => paf.CodeComplet.Contains(refEquipement)).Select(paf => paf.PatrimoineId).ToList();
                            else
                                patIds = patIds.Union(affectations.Where(paf => paf.CodeComplet.Contains(refEquipement)).Select(paf => paf.PatrimoineId).ToList());
                        }

                        // The join keeps only unarchived records with an equipment type code. The
                        // earlier criteria and the assignment check are not applied again here.
                        result = (from patIds2 in patIds
                                  join res3 in this.Set<PatrimoineEquipement>().AsNoTracking().Where(p => !p.Archivage && p.CodeTypeEquipement != null) on patIds2 equals res3.Id
                                  select res3).ToList().AsQueryable();
                    }
                }
                else
                {
                    // The query is run here, before the finally block restores the context.
                    result = result.ToList().AsQueryable();
                }

                return result;
            }
            finally
            {
                Context.Initialize(true);
            }
        }

        public IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsActifs()
        {
            Context.Initialize(false);
            // ToList runs the query while the context is switched, with assignments and
            // BonsRoleTiers loaded.
            IQueryable<ElementDeclaratifPatrimoine> result = this.Set<ElementDeclaratifPatrimoine>().AsNoTracking().Where(ed => ed.Archivage == false)
                .Include(ed => ed.Affectations)
                .Include(e => e.BonsRoleTiers)
                .ToList().AsQueryable();
            Context.Initialize(true);

            return result;
        }
        public IQueryable<ElementDeclaratifPatrimoine> GetPatrimoineElementsDeclaratifsSimpleActifs()
        {

            // The result stays deferred and runs wherever the caller enumerates it.
            IQueryable<ElementDeclaratifPatrimoine> result = this.Set<ElementDeclaratifPatrimoine>().AsNoTracking().Where(ed =>  ed.Archivage == false);

            return result;
        }


        public ElementDeclaratifPatrimoine GetPatrimoineElementDeclaratifById(int id)
        {
            Context.Initialize(false);
            // Returns null when the id does not exist or the element is archived.
            ElementDeclaratifPatrimoine result = this.Set<ElementDeclaratifPatrimoine>().AsNoTracking()
                .Where(ed => ed.Archivage == false)
                .Include(ed => ed.Affectations)
                .Include(e => e.BonsRoleTiers)
                .Where(el => el.Id == id)
                .FirstOrDefault();
            Context.Initialize(true);

            return result;
        }

        public ElementDeclaratifPatrimoine GetPatrimoineElementDeclaratifSimpleById(int id)
        {
            // This goes through the deferred query, so the related collections are not included.
            // It also returns null for an archived element.
            ElementDeclaratifPatrimoine result = this.GetPatrimoineElementsDeclaratifsSimpleActifs().Where(el => el.Id == id).FirstOrDefault();
            
            return result;
        }

    }
}
