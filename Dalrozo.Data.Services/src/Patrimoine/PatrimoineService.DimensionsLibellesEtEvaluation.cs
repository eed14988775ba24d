/*
 * Edits an equipment's stored dimensions, builds its label from an active label template, and asks
 * an external evaluation service to re-evaluate it when a characteristic is used by a notation.
 * GetLibellePatrimoine picks the template that the GetLibelle overloads then walk in Ordre,
 * appending fixed text or characteristic values. UpdateLabel writes the new label, then rebuilds
 * the slash-separated full label on the current assignment and on every active descendant
 * assignment. Several methods wrap their reads between Context.Initialize(false) and
 * Context.Initialize(true), and each one returns only after the second call.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using System.Text;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Interfaces.DalrozoV6;
using Dalrozo.Data.Services.Patrimoine;
using log4net;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Only the arguments that carry a value are applied; nulls leave that dimension alone.
        /// Each value applied also clears its two summing flags. Example: surface 12.5 alone sets
        /// Surface to 12.5, sets SommeSurfacesEnfants and SommeAllEqtTypeSurface to false, and
        /// leaves width, length and count as they were.
        /// </summary>
        public PatrimoineEquipement UpdateDimensions(int  patrimoineId,decimal? surface=null,decimal? largeur=null, decimal? longueur=null, short? nombreDElement=null)
        {
            // The includes load the nature, roles, assignments, addresses and characteristic
            // graph, so the entity returned to the caller has them populated.
            var patrimoine = (PatrimoineEquipement)Set<PatrimoineEquipement>()
                .Include(x => x.NaturePatrimoine)
                .Include(x=>x.BonsRoleTiers)
                .Include(x=>x.Affectations)
                .Include(x => x.Adresses.Select(e => e.Adresse))
                .Include("Caracteristiques.Caracteristique")
                .Include("Caracteristiques.EquipementValeurCaracteristiqueListes.EquipementValeurCaracteristique")
                .Include("Caracteristiques.EquipementReleveCaracteristiques.ValeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves")
                .FirstOrDefault(x=>x.Id==patrimoineId);
            // The commit happens only after SaveChanges succeeds; if SaveChanges throws, the
            // transaction is disposed without a commit and is rolled back.
            using (var dbContextTransaction = Context.Database.BeginTransaction())
            {
                if (surface.HasValue)
                {
                    patrimoine.Surface = surface.Value;
                    patrimoine.SommeSurfacesEnfants= false;
                    patrimoine.SommeAllEqtTypeSurface = false;

                }
                if (largeur.HasValue)
                {
                    patrimoine.Largeur = largeur.Value;
                    patrimoine.SommeLargeursEnfants = false;
                    patrimoine.SommeAllEqtTypeWidth = false;
                }
                if (longueur.HasValue)
                {
                    patrimoine.Longueur = longueur.Value;
                    patrimoine.SommeLongueursEnfants = false;
                    patrimoine.SommeAllEqtTypeLength = false;
                }
                if (nombreDElement.HasValue)
                {
                    patrimoine.NombreDElement = nombreDElement.Value;
                    patrimoine.SommeNombreDElementsEnfants = false;
                    patrimoine.SommeAllEqtTypeQty = false;
                }
                // SaveChanges writes every pending change tracked by the context, not only this
                // equipment.
                Context.SaveChanges();
                dbContextTransaction.Commit();
            }
            return patrimoine;
        }

        /// <summary>
        /// The query is read without tracking and takes only the first active template for this
        /// type and nature. That template is returned only if one of its details references a
        /// characteristic id in codesCt. Example: with codes {5, 7}, a template whose details
        /// reference 7 is returned; one that references only 9 gives null. A second matching
        /// template is never tried.
        /// </summary>
        public LibellePatrimoine GetLibellePatrimoine(TypePatrimoine typePatrimoine
            , int naturePatrimoineId
            , IEnumerable<int> codesCt)
        {
            Context.Initialize(false);
            LibellePatrimoineNature libellePatrimoineNature = null;
            var pn = Set<LibellePatrimoineNature>()
                .AsNoTracking()
                .Include(x => x.LibellePatrimoine)
                .Include(x => x.LibellePatrimoine.Details)
                .FirstOrDefault(x=> x.NaturePatrimoineId == naturePatrimoineId
                                    && x.LibellePatrimoine.TypePatrimoine == typePatrimoine
                                    && x.LibellePatrimoine.Actif);
            // An empty codesCt, or a template with no details, always ends in null.
            if (pn != null && pn.LibellePatrimoine.Details != null && pn.LibellePatrimoine.Details.Any(x => x.CaracteristiqueId.HasValue && codesCt.Contains(x.CaracteristiqueId.Value)))
            {
                libellePatrimoineNature = pn;
            }
            // The state is restored before either return path, so callers can call
            // Initialize(false) again afterwards.
            Context.Initialize(true);
            if (libellePatrimoineNature == null)
            {
                return null;
            }
            return libellePatrimoineNature.LibellePatrimoine;
        }

        /// <summary>
        /// Evaluation runs only when five conditions hold: UtiliserDalrozoV6 and
        /// DalrozoV6RecalculerEvalution are both true, the URI is non-empty, NeedNewEvaluation
        /// returns true, and the Test call on the URI returns true.
        /// </summary>
        public void EvaluerPatrimoine(PatrimoineEquipement patrimoineEquipement, int caracteristiqueId)
        {
            var dalrozoV6 = ConfigurationApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.UtiliserDalrozoV6);
            var evaluation = ConfigurationApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.DalrozoV6RecalculerEvalution);

            bool storedDalrozoV6;
            // If either parameter is missing or has no boolean value, or UtiliserDalrozoV6 is
            // false, the flag stays false. Otherwise it takes the recalculation parameter's value.
            if (dalrozoV6 != null && evaluation != null
                && dalrozoV6.BoolValue.HasValue && evaluation.BoolValue.HasValue
                && dalrozoV6.BoolValue.Value)
            {
                storedDalrozoV6 = evaluation.BoolValue.Value;
            }
            else
            {
                storedDalrozoV6 = false;
            }

            var dalrozoV6Uri = ConfigurationApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplication.DalrozoV6Uri)?.TextValue;
            // The configuration checks come first, so the notation query in NeedNewEvaluation runs
            // only when the integration is enabled.
            if (storedDalrozoV6 
                && !string.IsNullOrEmpty(dalrozoV6Uri)
                && NeedNewEvaluation(patrimoineEquipement.TypePatrimoine, patrimoineEquipement.NaturePatrimoineId, caracteristiqueId))
            {
                try
                {
                    if (InterfaceeDalrozoV6Service.Test(dalrozoV6Uri))
                    {
                        InterfaceeDalrozoV6Service.EvaluerPatrimoine(patrimoineEquipement.Id);
                    }
                }
                catch (Exception e)
                {
                    // The exception is logged and swallowed, so the caller receives no signal that
                    // the evaluation failed.
                    Log.Error(e.GetBaseException().Message, e);
                }
            }
        }

        /// <summary>
        /// Notations of the same type qualify if they list no nature or list this nature. A null
        /// nature matches only notations that list no nature. The id matches if it appears as
        /// either a CaracteristiqueId or a non-null CaracteristiqueValeurId on any qualifying
        /// notation. Example: a notation with CaracteristiqueId 3 and CaracteristiqueValeurId 40
        /// makes both 3 and 40 trigger an evaluation.
        /// </summary>
        private bool NeedNewEvaluation(TypePatrimoine typePatrimoine, int? naturePatrimoineId, int caracteristiqueId)
        {
            Context.Initialize(false);
            var result = false;
            var patrimoineNotations = PatrimoineNotationService.Queries()
                .AsNoTracking()
                .Include(pn => pn.Natures)
                .Include(pn => pn.Caracteristiques)
                .Where(pn => pn.TypePatrimoine == typePatrimoine
                             && (!pn.Natures.Any() || (naturePatrimoineId!=null && pn.Natures.Any(pnn2 => pnn2.NaturePatrimoineId == naturePatrimoineId))))
                .Distinct()
                .ToList();
            // With no qualifying notation the result stays false.
            if (patrimoineNotations.Any())
            {
                if (patrimoineNotations
                    .SelectMany(pn => pn.Caracteristiques)
                    .Where(pnc => pnc.CaracteristiqueValeurId.HasValue)
                    .Select(pnc => pnc.CaracteristiqueValeurId.Value)
                    .Union(patrimoineNotations
                        .SelectMany(pn => pn.Caracteristiques)
                        .Select(pnc => pnc.CaracteristiqueId))
                    .Contains(caracteristiqueId))
                {
                    result = true;
                }
            }
            Context.Initialize(true);
            return result;
        }

        /// <summary>
        /// The dictionary keys double as the codes for template selection. Text details append
        /// their text, and characteristic details append the dictionary value; no separators are
        /// added. Example: "Pompe " at Ordre 1, then characteristic 4, with {4: "P20"}, gives
        /// "Pompe P20". Any other detail type is ignored.
        /// </summary>
        public string GetLibelle(TypePatrimoine typePatrimoine, int naturePatrimoineId, Dictionary<int, string> caracteristiqueValues)
        {
            var libellePatrimoine = GetLibellePatrimoine(typePatrimoine, naturePatrimoineId, caracteristiqueValues.Select(x => x.Key));
            if (libellePatrimoine == null)
            {
                return null;
            }
            // This call comes after GetLibellePatrimoine, which toggles the state itself.
            Context.Initialize(false);
            StringBuilder retour = new StringBuilder();
            foreach (var detail in libellePatrimoine.Details.OrderBy(x => x.Ordre))
            {
                switch (detail.Type)
                {
                    case LibellePatrimoineDetailType.TEXTE:
                    {
                        if (!string.IsNullOrEmpty(detail.Texte))
                        {
                            retour.Append(detail.Texte);
                        }

                        break;
                    }
                    case LibellePatrimoineDetailType.CARACTERISTIQUE:
                    {
                        if (detail.CaracteristiqueId.HasValue)
                        {
                            // When the key is absent, FirstOrDefault yields a default pair whose
                            // Value is null, so nothing is appended.
                            var value = caracteristiqueValues.FirstOrDefault(x => x.Key == detail.CaracteristiqueId.Value);
                            if (value.Value != null)
                            {
                                retour.Append(value.Value.ToString());
                            }
                        }

                        break;
                    }
                }
            }
            Context.Initialize(true);
            return retour.ToString();

        }
        /// <summary>
        /// Only equipment with a CodeTypeEquipement and at least one assignment is found; otherwise
        /// the null result makes the overload below return null.
        /// </summary>
        public string GetLibelle(int patrimoineEquipementId, List<int> codesCt)
        {
            var patrimoineEquipement = Set<PatrimoineEquipement>()
                .Where(x=>x.CodeTypeEquipement!=null && x.Affectations.Any())
                .Include("Caracteristiques.Caracteristique")
                .Include("Caracteristiques.CaracteristiqueListe")
                .Include("Caracteristiques.EquipementValeurCaracteristiqueListes.EquipementValeurCaracteristique")
                .FirstOrDefault(x=>x.Id== patrimoineEquipementId);
            return GetLibelle(patrimoineEquipement,codesCt);
        }

        /// <summary>
        /// Same template walk as the dictionary overload, but a characteristic detail contributes
        /// the Libelle of the characteristic's list entry. A characteristic without a
        /// CaracteristiqueListeId, or with no matching detail, appends nothing. codesCt only
        /// decides which template is used.
        /// </summary>
        public string GetLibelle(PatrimoineEquipement patrimoineEquipement, List<int> codesCt)
        {
            if (patrimoineEquipement == null || patrimoineEquipement.Caracteristiques == null || !patrimoineEquipement.NaturePatrimoineId.HasValue)
            {
                return null;
            }
            var libellePatrimoine = GetLibellePatrimoine(patrimoineEquipement.TypePatrimoine, patrimoineEquipement.NaturePatrimoineId.Value, codesCt);
            if (libellePatrimoine == null)
            {
                return null;
            }
            Context.Initialize(false);
            StringBuilder retour = new StringBuilder();
            foreach (var detail in libellePatrimoine.Details.OrderBy(x => x.Ordre))
            {
                switch (detail.Type)
                {
                    case LibellePatrimoineDetailType.TEXTE:
                    {
                        if (!string.IsNullOrEmpty(detail.Texte))
                        {
                            retour.Append(detail.Texte);
                        }

                        break;
                    }
                    case LibellePatrimoineDetailType.CARACTERISTIQUE:
                    {
                        if (detail.CaracteristiqueId.HasValue)
                        {
                            var value = patrimoineEquipement.Caracteristiques
                                .FirstOrDefault(x => x.CaracteristiqueId == detail.CaracteristiqueId.Value);
                            if (value != null)
                            {
                                if (value.CaracteristiqueListeId.HasValue)
                                {
                                    // This lookup runs once for each characteristic detail that
                                    // resolves to a list entry.
                                    var code = CaracteristiqueListesService.GetById(value.CaracteristiqueListeId.Value);
                                    if (code!=null && !string.IsNullOrEmpty(code.Libelle))
                                    {
                                        retour.Append(code.Libelle);
                                    }
                                    
                                }
                            }
                        }

                        break;
                    }
                }
            }
            Context.Initialize(true);
            return retour.ToString();

        }

        /// <summary>
        /// An empty or null label makes this a no-op. Nothing is saved here; the caller must call
        /// SaveChanges. Example: parent full label "Site/Bat A" and label "Pompe 1" give "Site/Bat
        /// A/Pompe 1" on both the assignment and the equipment.
        /// </summary>
        public void UpdateLabel(PatrimoineEquipement patrimoineEquipement, string libelle)
        {
            if (string.IsNullOrEmpty(libelle))
            {
                return;
            }
            patrimoineEquipement.ComputedProperties = false;
            patrimoineEquipement.Libelle = libelle;
            if (patrimoineEquipement.AffectationCourante != null)
            {
                if (patrimoineEquipement.AffectationCourante.PatrimoinePere != null)
                {
                    patrimoineEquipement.AffectationCourante.LibelleComplet =
                        patrimoineEquipement.AffectationCourante.PatrimoinePere.LibelleComplet + "/" +
                        patrimoineEquipement.Libelle;
                    patrimoineEquipement.LibelleComplet = patrimoineEquipement.AffectationCourante.LibelleComplet;
                }
                else
                {
                    patrimoineEquipement.AffectationCourante.LibelleComplet = patrimoineEquipement.Libelle;
                    patrimoineEquipement.LibelleComplet = patrimoineEquipement.Libelle;
                }

                // The descendants are rebuilt after this equipment's full label is set, because
                // each child reads its parent's LibelleComplet.
                UpdateChildrenCompleteLabel(patrimoineEquipement.Id);
            }
            else
            {
                // Without a current assignment the full label is just the label, and descendants
                // are not touched.
                patrimoineEquipement.LibelleComplet = patrimoineEquipement.Libelle;
            }
            
        }

        /// <summary>
        /// Assignments are processed by ascending Niveau so that a parent's full label is rebuilt
        /// before its children read it. Example: A, B, C at levels 1, 2, 3: B becomes A's full
        /// label + "/B", then C becomes B's new full label + "/C". This works because, within one
        /// context, each tracked query returns the same entity instance for a given key.
        /// </summary>
        private void UpdateChildrenCompleteLabel(int patrimoinePereId)
        {
            Context.Initialize(false);
            var affectations =  GetChildrenFromParentPatrimoineId(patrimoinePereId).ToList();
            foreach (var affectation in affectations.OrderBy(x => x.Niveau))
            {
                affectation.PatrimoinePere.ComputedProperties = false;
                affectation.Patrimoine.ComputedProperties = false;
                affectation.LibelleComplet = affectation.PatrimoinePere.LibelleComplet + "/" + affectation.Patrimoine.Libelle;
                affectation.Patrimoine.LibelleComplet = affectation.LibelleComplet;
            }

            Context.Initialize(true);
        }


        /// <summary>
        /// Keeps assignments that have a parent and either no end date or an end date after local
        /// now, and whose CodeComplet contains the id between dots. The dots stop a substring
        /// match: for id 12, ".1.12.45." matches but ".1.123." does not.
        /// </summary>
        private IQueryable<PatrimoineAffectation> GetChildrenFromParentPatrimoineId(int patrimoinePereId)
        {
            return Set<PatrimoineAffectation>()
                .Include(x=>x.PatrimoinePere)
                .Include(x => x.PatrimoinePere.Affectations)
                .Include(x => x.Patrimoine)
                .Where(x => x.PatrimoinePereId.HasValue
                    && (x.DateFin.HasValue == false || x.DateFin > DateTime.Now)
                    && x.CodeComplet.Contains("." + patrimoinePereId + ".")).AsQueryable();
        }

    }
}
