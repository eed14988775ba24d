/*
 * Filters assets by the connected user's permissions, sets their display text, and turns them into
 * rows joined with their current assignments. ProcessPatrimoines reads the user's equipment
 * display mode once. It then runs SetPermissions on each asset that is neither a model nor an
 * article, and SetText on every asset. SetPermissions only ever clears Autorise and Affiche,
 * through three filters in turn: community, type, then nature. The two public methods join
 * in-memory assets to assignments with no end date or one later than now, read without change
 * tracking.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.DTOs.Patrimoine;
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity;
using PatModels = Dalrozo.Data.Models.Patrimoine;
using log4net;


namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<PatModels.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// Each null or empty permission list puts no limit on that criterion. When
        /// collectivitesDAffectation is null, every asset is treated as having no assignment.
        /// </summary>
        private void ProcessPatrimoines(IEnumerable<PatModels.Patrimoine> patrimoines, IEnumerable<BonsRoleTiers> collectivitesDAffectation = null, IEnumerable<UtilisateurAffectationTiers> collectivitesAutorisees = null, IEnumerable<UtilisateurAffectationTypePatrimoine> typesPatAuthorises = null, IEnumerable<UtilisateurAffectationNaturePatrimoine> naturesPatAuthorisees = null)
        {
            var id = UtilisateursService.GetConnectedUserId();
            // The mode is stored as a short and cast to the enum. It is read once per call rather
            // than once per asset.
            var modeAffichageEquipement = (ModeAffichageEquipement)ConfigurationUtilisateurService.GetValue<short>(ParametreConfigUtilisateur.MODE_AFFICHAGE_EQUIPEMENT, id);

            foreach (PatModels.Patrimoine p in patrimoines)
            {
                // Models and PatrimoineArticle instances keep their permission flags unchanged,
                // but still get their text set below.
                if ((p.TypePatrimoine != TypePatrimoine.Modele) && !(p is Models.HOM.PatrimoineArticle))
                {
                    // The first assignment row for the asset, or null when it has none or no rows
                    // were passed. Null drives the "no community" branches in SetPermissions.
                    var bonsRoleTiers = collectivitesDAffectation?.FirstOrDefault(x => x.PatrimoineId == p.Id);
                    SetPermissions(p, bonsRoleTiers, collectivitesAutorisees, typesPatAuthorises, naturesPatAuthorisees);
                }
                // This runs for every asset, whether or not it passed the permission filters.
                SetText(p, modeAffichageEquipement);
            }
        }
        private void SetPermissions(PatModels.Patrimoine patrimoine, BonsRoleTiers bonsRoleTiers, IEnumerable<UtilisateurAffectationTiers> collectivitesAutorisees, IEnumerable<UtilisateurAffectationTypePatrimoine> typesPatAuthorises, IEnumerable<UtilisateurAffectationNaturePatrimoine> naturesPatAuthorisees)
        {
            // Each filter block runs only while the asset is still authorised, so a rejection
            // skips the later filters. A non-empty community list rejects any asset whose
            // assignment row is missing or whose TiersId is not in the list.
            if (patrimoine.Autorise)
            {
                if (collectivitesAutorisees != null && collectivitesAutorisees.Count() > 0)
                {
                    if (bonsRoleTiers == null  
                        || collectivitesAutorisees.FirstOrDefault(c => c.TiersId == bonsRoleTiers.TiersId.Value) == null)
                    {
                        patrimoine.Autorise = false;
                        patrimoine.Affiche = false;
                    }
                }
            }
            if (patrimoine.Autorise)
            {
                if (typesPatAuthorises != null && typesPatAuthorises.Count() > 0)
                {
                    // When the asset's type is absent from a non-empty list, the else branch
                    // rejects it. When the type is present, at least one row for that type must
                    // fit the assignment. A SansCollectivite row requires no assignment.
                    // Otherwise, a row without CollectiviteId accepts any case, and a row with one
                    // needs a matching TiersId. Example: row {T, not SansCollectivite,
                    // CollectiviteId 5} passes an asset assigned to tiers 5, but fails one
                    // assigned to 7 or unassigned.
                    if (typesPatAuthorises.Any(x => x.TypePatrimoine == patrimoine.TypePatrimoine) == true)
                    {
                        if (typesPatAuthorises.Any(x => (x.TypePatrimoine == patrimoine.TypePatrimoine) && ((x.SansCollectivite == true && bonsRoleTiers == null) || (x.SansCollectivite != true) && (!x.CollectiviteId.HasValue || x.CollectiviteId.HasValue && bonsRoleTiers != null && bonsRoleTiers.TiersId == x.CollectiviteId))) == false)
                        {
                            patrimoine.Autorise = false;
                            patrimoine.Affiche = false;
                        }
                    }
                    else
                    {
                        patrimoine.Autorise = false;
                        patrimoine.Affiche = false;
                    }
                }
            }
            if (patrimoine.Autorise)
            {
                if (naturesPatAuthorisees != null && naturesPatAuthorisees.Count() > 0)
                {
                    // Once the nature filter is active, an asset with no nature is rejected
                    // outright.
                    if (!patrimoine.NaturePatrimoineId.HasValue)
                    {
                        patrimoine.Autorise = false;
                        patrimoine.Affiche = false;
                        return;
                    }
                    // Matching follows the same community rule as the type filter, applied to
                    // nature rows.
                    if (naturesPatAuthorisees.Any(np => (np.NaturePatrimoineId == patrimoine.NaturePatrimoineId) == true))
                    {
                        if (naturesPatAuthorisees.Any(x => (x.NaturePatrimoineId == patrimoine.NaturePatrimoineId) && ((x.SansCollectivite == true && bonsRoleTiers == null) || (x.SansCollectivite != true) && (!x.CollectiviteId.HasValue || x.CollectiviteId.HasValue && bonsRoleTiers != null && bonsRoleTiers.TiersId == x.CollectiviteId))) == false)
                        {
                            patrimoine.Autorise = false;
                            patrimoine.Affiche = false;
                            return;
                        }
                    }
                    else
                    {
                        patrimoine.Autorise = false;
                        patrimoine.Affiche = false;
                        return;
                    }
                }
            }
        }
        /// <summary>
        /// Setting search text including the patrimoine nametag
        /// </summary>
        private void SetText(PatModels.Patrimoine entity, ModeAffichageEquipement modeAffichageEquipement)
        {
            // Equipment with a blank first number uses Libelle alone. Otherwise, NUME_VALEUR puts
            // the number first, so Libelle "Pompe" and number "P12" give "P12 (Pompe) " with a
            // trailing space. Any other mode gives "Pompe (P12) ".
            if (entity is PatModels.PatrimoineEquipement)
            {
                if (modeAffichageEquipement == ModeAffichageEquipement.NUME_VALEUR)
                {
                    entity.Text = string.IsNullOrWhiteSpace(entity.NumeroPatrimoine1) ? entity.Libelle : $"{entity.NumeroPatrimoine1} ({entity.Libelle}) ";
                }
                else
                {
                    entity.Text = string.IsNullOrWhiteSpace(entity.NumeroPatrimoine1) ? entity.Libelle : $"{entity.Libelle} ({entity.NumeroPatrimoine1}) ";
                }
            }
            else
            {
                if (entity is PatModels.ElementDeclaratifPatrimoine)
                {
                    var elementDeclaratif = entity as PatModels.ElementDeclaratifPatrimoine;
                    // A declarative element with a blank third number keeps its existing Text.
                    // Asset kinds other than these two are left untouched.
                    if (!string.IsNullOrWhiteSpace(elementDeclaratif.NumeroPatrimoine3))
                    {
                        entity.Text = $"{entity.Libelle} ({elementDeclaratif.NumeroPatrimoine3})";
                    }
                }
            }

        }


        public PatrimoineDalrozoDb[] GetPatrimoineMobileFromPatrimoine(PatModels.Patrimoine[] listPatrimoine)
        {
            this.Context.Initialize(log: false);
            // The key pairs each asset's Id with the PatrimoinePereId of current assignments, so
            // the group holds the assignments under which this asset is the parent. The in-memory
            // array drives the join, so the filtered assignments, with their parent and its
            // assignments, are loaded from the store.
            return listPatrimoine
                .GroupJoin(this.Set<PatModels.PatrimoineAffectation>()
                .Where(x => (x.DateFin == null || x.DateFin > DateTime.Now)).Include(x => x.PatrimoinePere).Include(x => x.PatrimoinePere.Affectations).AsNoTracking(),
                pa => (int?)pa.Id,
                paf => paf.PatrimoinePereId,
                (pa, paf) => new { pa, paf }
                )
                .SelectMany(
                a => a.paf.DefaultIfEmpty(),
                (a, paf) => new PatrimoineDalrozoDb
                {
                    Id = a.pa.Id,
                    TimeStamp = a.pa.TimeStamp,
                    Text = a.pa.Text,
                    Libelle = a.pa.Libelle,
                    CompleteText = a.pa.CompleteText,
                    TypePatrimoine = (int)a.pa.TypePatrimoine,
                    PatrimoinePereId = a.pa.AffectationCourante?.PatrimoinePereId,
                    NumeroPatrimoine1 = a.pa.NumeroPatrimoine1,
                    NumeroPatrimoine2 = a.pa.NumeroPatrimoine2,
                    NumeroPatrimoine3 = a.pa.NumeroPatrimoine3,
                    Quantite = a.pa.AffectationCourante?.Quantite ?? decimal.One,
                    CodeAnalytique = a.pa.CodeAnalytique,
                    Autorise = a.pa.Autorise,
                    Affiche = a.pa.Affiche,
                    NaturePatrimoineId = a.pa.NaturePatrimoineId,
                    EtatPatrimoineId = a.pa.EtatPatrimoineId,
                    PiecesJointes = a.pa.PiecesJointes,
                    CollPere = a.paf.Any() ? a.paf.FirstOrDefault().TiersId : null,
                    Code = $"{(a.paf.Any() ? a.paf.FirstOrDefault().CodeComplet : ".")}{a.pa.Id}."
                })
                .ToArray();
        }


        /// <summary>
        /// Searching the current affectations from patrimoines
        /// </summary>
        public IEnumerable<object> GetAffectationsCourantesFromPatrimoines(IEnumerable<PatModels.Patrimoine> listPatrimoine)
        {
            this.Context.Initialize(log: false);            
            // The inner join drops assets that have no current assignment. An asset with several
            // current assignments yields one item for each. The sequence is lazy, so the store
            // query runs only when the caller enumerates it.
            return listPatrimoine.Join(this.Set<PatModels.PatrimoineAffectation>().Where(x => (x.DateFin== null || x.DateFin > DateTime.Now)).AsNoTracking(),
                pa => pa.Id,
                paf => paf.PatrimoineId,
                (pa, paf) => new
                {
                    Id = pa.Id,
                    AffectationCourante = paf,
                    Affiche = pa.Affiche,
                    Autorise = pa.Autorise,
                    Chemin = paf != null ? paf.CodeComplet : "." + pa.Id.ToString() + ".",
                    CompleteText = pa.CompleteText,
                    Libelle = pa.Libelle,
                    LibelleComplet = pa.LibelleComplet,
                    Niveau = paf != null ? paf.Niveau : 0,
                    Text = pa.Text,
                    TypePatrimoine = pa.TypePatrimoine,
                });
        }
    }
}
