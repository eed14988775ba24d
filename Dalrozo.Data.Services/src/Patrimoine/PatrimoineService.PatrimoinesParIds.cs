/*
 * Loads the non-archived equipment, sites and declarative elements of patrimoine, plus inventoried
 * articles, then narrows them to what the connected user may see. On Oracle each set is queried
 * and the unions run in memory; otherwise the sets are composed into one query. The results go to
 * ProcessPatrimoines together with the user's affectations and active role bindings, and the
 * current affectations then decide what is displayed. Unauthorized ancestors named in the dotted
 * paths of authorized elements get Affiche set before the final filter.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Mappings.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.HOM;
using Dalrozo.Data.Services.Ressources;
using Dalrozo.Utils;
using log4net;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.DependencyInjection.Extensions;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SQLite;
using System.IO.Compression;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Xml.Serialization;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        /// <summary>
        /// listPatrimoineIds restricts inventoried articles only when includeArticlesInventories is
        /// false. In every case, an id in the list also lets an entry pass the final visibility
        /// test.
        /// </summary>
        public Models.Patrimoine.Patrimoine[] GetPatrimoinesFromIds(List<int> listPatrimoineIds, bool includeArticlesInventories)
        {
            Context.Initialize();

            List<Models.Patrimoine.Patrimoine> patrimoines = null;

            // With schema "ABC" the table becomes "ABC.Patrimoine"; with no schema name the table
            // names stay unqualified.
            string schemaPrefix = !string.IsNullOrEmpty(Context.SchemaName) ? Context.SchemaName + "." : string.Empty;
            // These are codes of type 1, 2 or 4 that have no PatrimoineEquipement row. They are
            // excluded from the three non-article queries below.
            var excludedList = Context.Database.SqlQuery<int>("SELECT code_pa FROM " + schemaPrefix + "Patrimoine WHERE code_type_patrimoine IN(1,2,4) " +
                                             "AND code_pa NOT IN (SELECT code_pa FROM " + schemaPrefix + "PatrimoineEquipement)");

            // On Oracle each set is materialised with ToList before the union; elsewhere
            // everything is sent as a single composed database query.
            if (Context.IsOracle())
            {
                IQueryable<Models.Patrimoine.Patrimoine> q1 = Set<PatrimoineEquipement>()
                    .Include(x => x.PiecesJointes)
                    .Where(x => !excludedList.Contains(x.Id) && !x.Archivage)
                    .AsNoTracking()
                    .ToList()
                    .AsQueryable();
                IQueryable<Models.Patrimoine.Patrimoine> q2 = Set<Site>()
                    .Include(x => x.PiecesJointes)
                    .Where(x => !excludedList.Contains(x.Id) && !x.Archivage)
                    .AsNoTracking()
                    .ToList()
                    .AsQueryable();
                IQueryable<Models.Patrimoine.Patrimoine> q3 = Set<ElementDeclaratifPatrimoine>()
                    .Include(x => x.PiecesJointes)
                    .Where(x => !excludedList.Contains(x.Id) && !x.Archivage)
                    .AsNoTracking()
                    .ToList()
                    .AsQueryable();
                // Both branches keep only articles flagged Inventorie. The false branch also keeps
                // only ids found in listPatrimoineIds, joining in memory after loading all
                // inventoried articles.
                IQueryable<Models.Patrimoine.Patrimoine> q4 = null;
                if (includeArticlesInventories)
                {
                    q4 = Set<PatrimoineArticle>()
                        .Where(x => x.Inventorie)
                        .Include(x => x.PiecesJointes)
                        .AsNoTracking()
                        .ToList()
                        .AsQueryable();
                }
                else
                {
                    q4 = Set<PatrimoineArticle>()
                        .Where(x => x.Inventorie)
                        .Include(x => x.PiecesJointes)
                        .AsNoTracking()
                        .ToList()
                        .Join(listPatrimoineIds, pa => pa.Id, paId => paId, (pa, paId) => pa)
                        .ToList()
                        .AsQueryable();
                }
                // Union removes duplicates using the objects' default equality.
                patrimoines = q1.Union(q2).Union(q3).Union(q4).ToList();
            }
            else
            {
                IQueryable<Models.Patrimoine.Patrimoine> q = Set<PatrimoineEquipement>()
                    .Include(x => x.PiecesJointes)
                    .Where(x => !excludedList.Contains(x.Id) && !x.Archivage)
                    .AsNoTracking();
                q = q.Union(Set<Site>()
                    .Include(x => x.PiecesJointes)
                    .Where(x => !excludedList.Contains(x.Id) && !x.Archivage)
                    .AsNoTracking());
                q = q.Union(Set<ElementDeclaratifPatrimoine>()
                    .Include(x => x.PiecesJointes)
                    .Where(x => !excludedList.Contains(x.Id) && !x.Archivage)
                    .AsNoTracking());

                if (includeArticlesInventories)
                {
                    q = q.Union(Set<PatrimoineArticle>()
                        .Where(x => x.Inventorie)
                        .Include(x => x.PiecesJointes))
                        .AsNoTracking();
                }
                else
                {
                    // Here the id filter runs inside the database query rather than after loading.
                    q = q.Union(Set<PatrimoineArticle>()
                        .Where(x => x.Inventorie && listPatrimoineIds.Contains(x.Id))
                        .Include(x => x.PiecesJointes)
                        .Select(pa => pa)
                        .AsNoTracking());
                }

                patrimoines = q.ToList();
            }

            int connectedUserId = UtilisateursService.GetConnectedUserId();
            // The tiers affectations are limited to the same GESTIONNAIRE_TECHNIQUE_DEMANDEUR_GDT
            // role that is used below for bonsRoleTiers.
            var utilisateurAffectations = UtilisateurAffectationTiersService.GetUtilisateurAffectationsTiers(RoleId.GESTIONNAIRE_TECHNIQUE_DEMANDEUR_GDT, connectedUserId).ToList();
            var utilisateurAffectationsTypePatrimoine = UtilisateurAffectationTypePatrimoineService.GetUtilisateurAffectationsTypePatrimoine(connectedUserId).ToList();
            var utilisateurAffectationsNaturePatrimoine = UtilisateurAffectationNaturePatrimoineService.GetUtilisateurAffectationsNaturePatrimoine(connectedUserId).ToList();

            // Mettre après pour ne pas entrer en conflit avec les dépendances Oracle
            Context.Initialize();

            // This keeps only bindings of that role that have both a patrimoine and a tiers, and
            // whose end date is null or later than local DateTime.Now.
            List<BonsRoleTiers> bonsRoleTiers = Set<BonsRoleTiers>()
                .AsNoTracking()
                .Where(x => x.PatrimoineId != null &&
                    x.TiersId != null &&
                    x.RoleId == RoleId.GESTIONNAIRE_TECHNIQUE_DEMANDEUR_GDT &&
                    (x.DateDeFin == null ||
                    x.DateDeFin > DateTime.Now))
                .ToList();

            // ProcessPatrimoines receives the same patrimoine objects whose Autorise and Affiche
            // flags are read below.
            ProcessPatrimoines(patrimoines, bonsRoleTiers, utilisateurAffectations, utilisateurAffectationsTypePatrimoine, utilisateurAffectationsNaturePatrimoine);

            // Recherche des patrimoines à afficher (dépend du niveau)
            var elems = GetAffectationsCourantesFromPatrimoines(patrimoines).ToList<dynamic>();
            // Only patrimoines whose Id appears here, or that are articles, can survive the final
            // filter.
            List<int> pafIds = elems.Select(x => (int)x.Id).ToList();
            // pa2Display is only tested with Contains, so the descending level order changes
            // insertion order but not the result.
            List<int> pa2Display = new List<int>();
            foreach (var p in elems.Where(p => p.Autorise
                                                && p.TypePatrimoine != TypePatrimoine.Article
                                                && p.TypePatrimoine != TypePatrimoine.Lot
                                                && p.TypePatrimoine != TypePatrimoine.Stock
                                                && p.TypePatrimoine != TypePatrimoine.Consommable
                                                && p.AffectationCourante != null
                                                && p.AffectationCourante.Niveau > 1
                                                && p.AffectationCourante.PatrimoinePereId != null)
                                   .OrderByDescending(p => p.AffectationCourante.Niveau))
            {
                // CodeComplet is a dotted id path: ".3.17.42" yields 3, 17 and 42, and empty
                // segments are skipped. int.Parse throws if a segment is not numeric, and ids
                // shared by several paths are added once.
                foreach (var x in ((string)p.AffectationCourante.CodeComplet).Split('.').Where(id => !string.IsNullOrEmpty(id)))
                {
                    if (!pa2Display.Contains(int.Parse(x)))
                    {
                        pa2Display.Add(int.Parse(x));
                    }
                }
            }

            // An unauthorized patrimoine lying on such a path is flagged Affiche, which lets it
            // pass the final filter.
            foreach (var pa in patrimoines.Where(x => x.Autorise == false && pa2Display.Contains(x.Id)))
            {
                pa.Affiche = true;
            }

            // An entry is kept if it is in pafIds or is an article, and it is also authorized,
            // flagged for display or requested by id. For example, an unauthorized site that is on
            // no path and not in listPatrimoineIds is dropped.
            return patrimoines.Where(pa => (pafIds.Contains(pa.Id) || pa is PatrimoineArticle) && (pa.Autorise || pa.Affiche || listPatrimoineIds.Contains(pa.Id))).ToArray();
        }
    }
}
