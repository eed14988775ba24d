/*
 * Builds the set of heritage items (equipment, sites and declarative elements) that the current
 * user may see. Each item carries two flags: Autorise for rights and Affiche for display-only
 * visibility. On SQL Server it starts from GetEquipementsActifsList, reveals the unauthorized
 * ancestors of authorized deep items, and adds every active declarative element. On PostgreSQL it
 * loads active items with their current assignment, withdraws rights by the user's collectivity,
 * heritage-type and nature assignments, then reveals ancestors the same way. Both paths change the
 * flags on loaded objects, so the final filtering happens in memory.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        #region PROPERTIES


        #endregion

        #region EQUIPEMENTS ACTIFS
        /// <summary>
        /// Returns the items whose Autorise or Affiche flag is set, as an in-memory sequence rather
        /// than a database query.
        /// </summary>
        public IQueryable<Models.Patrimoine.Patrimoine> GetEquipementsActifs()
        {
            // Any provider other than PostgreSQL takes this branch and returns from inside it.
            if (!Context.IsPostgre())
            {
                // Base MSSQL
                var resultatsFiltresSimple = GetEquipementsActifsList().ToList();
                // Despite their names, this list and idAutorise hold the items, and their ids,
                // that the user is not authorized for. These are the candidates to be shown as
                // ancestors.
                var resultatsAvecAutorisationAjoute = resultatsFiltresSimple.Where(p => !p.Autorise).ToList();
                var idAutorise = resultatsAvecAutorisationAjoute.Select(p => p.Id).ToList();
                var idAjoute = new List<int>();

                //si l'équipement est le dernier d'une branche il faut alors rajouter tous ses parents dont il n'y a pas droit
                var equipementsIncomplets = resultatsFiltresSimple.Where(p => p.Autorise && p.AffectationCourante != null && p.AffectationCourante.Niveau > 1 && p.AffectationCourante.PatrimoinePereId.HasValue).OrderByDescending(p => p.AffectationCourante.Niveau).ToList();
                // The deepest items come first. Every id is recorded in idAjoute the first time it
                // is seen, so an ancestor shared by several branches is looked up only once.
                foreach (var i in equipementsIncomplets)
                {
                    // CodeComplet is a dot-separated chain of ids: for example, "4.17.25" yields
                    // 4, 17 and 25. Empty segments from leading or trailing dots are dropped, and
                    // a segment that isn't an integer makes int.Parse throw.
                    foreach (string code in i.AffectationCourante.CodeComplet.Split('.').Where(id => !string.IsNullOrEmpty(id)))
                    {
                        if (!idAjoute.Contains(int.Parse(code)))
                        {
                            int idParent = int.Parse(code);
                            idAjoute.Add(idParent);
                            if (idAutorise.Contains(idParent))
                            {
                                var equipementIncomplet = resultatsAvecAutorisationAjoute.FirstOrDefault(p => p.Id == idParent);
                                if (equipementIncomplet != null)
                                {
                                    // The ancestor stays unauthorized but becomes visible, so the
                                    // tree can be drawn down to the authorized item.
                                    equipementIncomplet.Affiche = true;
                                }
                            }
                        }
                    }
                }


                //on va afficher tous les éléments déclaratifs associés aux types de patrimoines autorisés
                var elementDeclaratif = GetElementsDeclaratifsActifsList();
                var idDeclaratifConcerne = resultatsFiltresSimple.Where(p => p.Autorise).Select(p => p.Id).ToList();
                // Every active declarative element is flagged for display, whatever the user's
                // rights.
                foreach (var i in elementDeclaratif)
                {
                    idAjoute.Add(i.Id);
                    i.Affiche = true;
                }

                // The declarative elements are appended to the authorized or revealed items, so
                // they appear even when not authorized.
                return resultatsFiltresSimple.Where(pa => pa.Autorise || pa.Affiche).AsQueryable().Union(elementDeclaratif.AsQueryable()).AsNoTracking();
            }

            // Base PostgreSQL
            var dbset = Set<Models.Patrimoine.Patrimoine>();

            // ToList runs the SQL once, with Affectations loaded. The following AsQueryable makes
            // the later Where calls and the flag changes act on these in-memory objects.
            var query = dbset
                .Where(p => p is Equipement || p is Site || p is ElementDeclaratifPatrimoine)
                .Where(PatrimoineActifFilter<Models.Patrimoine.Patrimoine>())
                .Where(CurrentAffectationFilter<Models.Patrimoine.Patrimoine>())
                .Include(e => e.Affectations)
                .ToList()
                .AsQueryable();

            //on recupere la collectivité qui est renseigné dans la session du service de l'utilisateur connecté
            var collectiviteDeUtilisateur = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(Models.Ressources.RoleId.Collectivites).ToList();
            var tyePatrimoineDeLUtilisateur = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine().ToList();
            var naturePatrimoineDeLUtilisateur = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine().ToList();
            // Rights are narrowed only when the user has at least one collectivity, one heritage
            // type and one nature assignment. If any of these lists is empty, the Autorise values
            // from loading are kept and no ancestor is revealed.
            if (collectiviteDeUtilisateur != null && collectiviteDeUtilisateur.Count() > 0 && tyePatrimoineDeLUtilisateur != null && tyePatrimoineDeLUtilisateur.Count() > 0 && naturePatrimoineDeLUtilisateur != null && naturePatrimoineDeLUtilisateur.Count() > 0)
            {
                //on bloque l'affectation sur les patrimoines visiblement non utilisé dans homere
                var patrimoineConcernesParLesDroits = query.Where(p => p is Models.Patrimoine.Batiment || p is Models.Patrimoine.EspaceVert || p is Models.Patrimoine.Voirie || p is Site || p is Vehicule).ToList();
                foreach (var i in patrimoineConcernesParLesDroits)
                {


                    // Each check runs only while the item is still authorized. The first failing
                    // rule clears both flags, and the later rules are then skipped.
                    if (i.Autorise && collectiviteDeUtilisateur != null && collectiviteDeUtilisateur.Count() > 0)
                    {
                        if (i.CollectiviteDAffectation != null)
                        {
                            // An item with no collectivity of assignment, or with one outside the
                            // user's collectivities, loses its rights.
                            if (collectiviteDeUtilisateur.FirstOrDefault(c => c.TiersId == i.CollectiviteDAffectation.TiersId.Value) == null)
                            {
                                i.Autorise = i.Affiche = false;
                            }
                        }
                        else
                        {
                            i.Autorise = i.Affiche = false;
                        }
                    }

                    if (i.Autorise && tyePatrimoineDeLUtilisateur != null && tyePatrimoineDeLUtilisateur.Count() > 0)
                    {
                        // An item whose type has no entry for the user is refused. When entries
                        // exist, one must match its collectivity. An entry marked SansCollectivite
                        // accepts only items without a collectivity. Otherwise, an entry with no
                        // CollectiviteId accepts any item, and one with a CollectiviteId accepts
                        // only items assigned to that tiers.
                        if (tyePatrimoineDeLUtilisateur.Where(tp => tp.TypePatrimoine == i.TypePatrimoine).Any())
                        {
                            if (!tyePatrimoineDeLUtilisateur.Where(tp => tp.TypePatrimoine == i.TypePatrimoine && ((tp.SansCollectivite && i.CollectiviteDAffectation == null) || (tp.SansCollectivite == false && (tp.CollectiviteId == null || (tp.CollectiviteId != null && i.CollectiviteDAffectation != null && i.CollectiviteDAffectation.TiersId == tp.CollectiviteId))))).Any())
                            {
                                i.Autorise = i.Affiche = false;
                            }
                        }
                        else
                        {
                            i.Autorise = i.Affiche = false;
                        }
                    }


                    // Vehicles are exempt from the nature rule. Any other item without a
                    // NaturePatrimoineId is refused.
                    if (i.Autorise && !(i is Vehicule) && naturePatrimoineDeLUtilisateur != null && naturePatrimoineDeLUtilisateur.Count() > 0)
                    {
                        if (i.NaturePatrimoineId == null)
                        {
                            i.Autorise = i.Affiche = false;
                        }
                        else if (naturePatrimoineDeLUtilisateur.Where(tp => tp.NaturePatrimoineId == i.NaturePatrimoineId).Any())
                        {
                            // The same collectivity matching as for types, applied to the user's
                            // entries for this nature.
                            if (!naturePatrimoineDeLUtilisateur.Where(tp => tp.NaturePatrimoineId == i.NaturePatrimoineId && ((tp.SansCollectivite && i.CollectiviteDAffectation == null) || (tp.SansCollectivite == false && (tp.CollectiviteId == null || (tp.CollectiviteId != null && i.CollectiviteDAffectation != null && i.CollectiviteDAffectation.TiersId == tp.CollectiviteId))))).Any())
                            {
                                i.Autorise = i.Affiche = false;
                            }
                        }
                        else
                        {
                            i.Autorise = i.Affiche = false;
                        }
                    }
                }


                // These are the items refused above or unauthorized on load, with their ids; they
                // are the candidates to be revealed as ancestors.
                var resultatsFiltresSimple = query.Where(p => !p.Autorise).ToList();
                var idNonAutorise = resultatsFiltresSimple.Select(p => p.Id).ToList();
                var idAjoute = new List<int>();

                //si l'équipement est le dernier d'une branche il faut alors rajouter tous ses parents dont il n'y a pas droit
                var equipementsIncomplets = query.Where(p => p.Autorise && p.AffectationCourante != null && p.AffectationCourante.Niveau > 1 && p.AffectationCourante.PatrimoinePereId.HasValue).OrderByDescending(p => p.AffectationCourante.Niveau).ToList();
                // The same ancestor pass as above: for each authorized item below the first level
                // that has a parent, each unauthorized id in its CodeComplet chain gets Affiche
                // set.
                foreach (var i in equipementsIncomplets)
                {
                    foreach (string code in i.AffectationCourante.CodeComplet.Split('.').Where(id => !string.IsNullOrEmpty(id)))
                    {
                        if (!idAjoute.Contains(int.Parse(code)))
                        {
                            int idParent = int.Parse(code);
                            idAjoute.Add(idParent);
                            if (idNonAutorise.Contains(idParent))
                            {
                                var equipementIncomplet = resultatsFiltresSimple.FirstOrDefault(p => p.Id == idParent);
                                if (equipementIncomplet != null)
                                {
                                    equipementIncomplet.Affiche = true;
                                }
                            }
                        }
                    }
                }
            }


            // Items that are neither authorized nor revealed as ancestors are dropped. The
            // filtered result is copied into a new list before being returned as a queryable.
            return Context.IsPostgre()
                ? query.Where(p => p.Autorise || p.Affiche).ToList().AsQueryable()
                : query.Where(p => p.Autorise || p.Affiche);

        }
        #endregion


    }
}
