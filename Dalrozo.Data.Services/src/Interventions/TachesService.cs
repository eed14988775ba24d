/*
 * Reads tasks (Tache and its TacheVoirie, TacheEspaceVert and TacheBatiment subclasses) from the
 * Entity Framework context as untracked entities. It can return all tasks, one task by id, or the
 * tasks that match a set of optional search criteria. Every method calls Context.Initialize()
 * before its query and Context.Initialize(true) after it. The database query runs in between,
 * through ToList or FirstOrDefault, so nothing is still deferred once the second call is made.
 * Each read comes in two forms: one that eagerly loads the task's Equipements collection and a
 * "simple" one that does not.
 */
using Dalrozo.Data.Models.Batiment;
using Dalrozo.Data.Models.EspaceVert;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Voirie;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Patrimoine;
using System;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Adds task-specific read queries on top of TachesServiceBase&lt;Tache&gt;, which receives
    /// every dependency the constructor takes.
    /// </summary>
    public class TachesService : TachesServiceBase<Tache>, ITachesService
    {
        #region Constructors Ok

        /// <summary>
        /// Passes all nine services straight to the base class and keeps none itself; Context and
        /// Set&lt;T&gt;() used below come from the base.
        /// </summary>
        public TachesService(
            IDbContext dbContext,
            IPatrimoineService patrimoineService,
            IConfigurationApplicationService configurationApplicationService,
            IConfigurationUtilisateurService configurationUtilisateurService,
            IDroitsRestrictifsService droitsRestrictifsService,
            IUtilisateurAffectationTiersService utilisateurAffectationTiersService,
            IUtilisateurAffectationTypePatrimoineService utilisateurAffectationTypePatrimoineService,
            IUtilisateurAffectationNaturePatrimoineService utilisateurAffectationNaturePatrimoineService,
            IUtilisateursService utilisateursService
        ) : base(
            dbContext,
            patrimoineService,
            configurationApplicationService,
            configurationUtilisateurService,
            droitsRestrictifsService,
            utilisateurAffectationTiersService,
            utilisateurAffectationTypePatrimoineService,
            utilisateurAffectationNaturePatrimoineService,
            utilisateursService
        )
        {
            
        }
        #endregion

        #region Methods Ok

        /// <summary>
        /// Retourne la liste des taches avec leurs equipements
        /// </summary>
        /// <returns></returns>
        public IQueryable<Tache> GetTachesLightList()
        {
            // Called with no argument before the query and with true after it; the query is fully
            // executed between the two calls, which is why the result is materialized before the
            // second one.
            Context.Initialize();

            // AsNoTracking returns entities the context does not track, so edits made to them are
            // not saved unless they are attached again. Include loads each task's Equipements in
            // the same query. ToList runs the query now, and AsQueryable only wraps the in-memory
            // list, so operators a caller adds later run in memory, not in the database.
            var result = this.Set<Tache>()
                                .AsNoTracking()
                                .Include(i => i.Equipements)
                                .ToList().AsQueryable();

            Context.Initialize(true);

            return result;

        }

        /// <summary>
        /// Retourne la liste des taches
        /// </summary>
        /// <returns></returns>
        public IQueryable<Tache> GetTachesSimpleList()
        {
            Context.Initialize();

            // Same read as GetTachesLightList but without Include, so Equipements is not eagerly
            // loaded on the returned tasks.
            var result = this.Set<Tache>()
                                .AsNoTracking()
                                .ToList().AsQueryable();

            Context.Initialize(true);

            return result;

        }

        /// <summary>
        /// Retourne une tache par son id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Tache GetTacheById(int id)
        {
            Context.Initialize();

            // FirstOrDefault runs the query immediately and yields null when no task has this id;
            // otherwise the task comes back with its Equipements loaded.
            Tache result = this.Set<Tache>()
                                .AsNoTracking()
                                .Include(i => i.Equipements)
                                .FirstOrDefault(t => t.Id == id);

            Context.Initialize(true);

            return result;
        }

        /// <summary>
        /// Retourne une tache par son id
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        public Tache GetTacheSimpleById(int id)
        {
            Context.Initialize();

            // Same lookup without Include: null for an unknown id, and Equipements is not eagerly
            // loaded.
            Tache result = this.Set<Tache>()
                                .AsNoTracking()
                                .FirstOrDefault(t => t.Id == id);

            Context.Initialize(true);

            return result;
        }
        /// <summary>
        /// Retourne la liste des taches corrspondantes aux criteres
        /// </summary>
        /// <param name="numeroTache"></param>
        /// <param name="dateDebut"></param>
        /// <param name="dateFin"></param>
        /// <param name="codeEtatTravaux"></param>
        /// <param name="typeTacheId"></param>
        /// <param name="typeActiviteId"></param>
        /// <param name="natureActiviteId"></param>
        /// <param name="tiersExecutantId"></param>
        /// <param name="patrimoineId"></param>
        /// <param name="naturePatrimoineId"></param>
        /// <param name="numeroPatrimoine1"></param>
        /// <param name="numeroPatrimoine2"></param>
        /// <param name="codeSIGPatrimoine"></param>
        /// <param name="libelleCompletPatrimoine"></param>
        /// <param name="quartierId"></param>
        /// <param name="secteurId"></param>
        /// <returns></returns>
        public IQueryable<Tache> GetByCriteres(string numeroTache, DateTime? dateDebut, DateTime? dateFin, int? codeEtatTravaux,
                                int? typeTacheId, int? typeActiviteId, int? natureActiviteId, int? tiersExecutantId, int? patrimoineId,
                                int? naturePatrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIGPatrimoine, string libelleCompletPatrimoine, 
                                int? quartierId, int? secteurId)
        {
            // Every criterion is optional: a null number or date, or a null or empty string, adds
            // no filter. Each criterion that is given adds a Where that is ANDed with the others,
            // so a call with all criteria empty returns every task.
            Context.Initialize();

            // The query is only composed here; all Where clauses below are translated together and
            // executed once, at ToList.
            IQueryable<Tache> taches = this.Set<Tache>()
                                                .AsNoTracking()
                                                .Include(i => i.Equipements);

            if (!string.IsNullOrEmpty(numeroTache))
            {
                // Both sides are uppercased, so a numeroTache of "ab12" matches a Numero of
                // "AB12"; tasks with a null or empty Numero never match.
                taches = taches.Where(i => !string.IsNullOrEmpty(i.Numero) && i.Numero.ToUpper() == numeroTache.ToUpper());
            }

            if (dateDebut != null)
            {
                // Both date bounds are inclusive and compare the full DateTime, time of day
                // included; e.g. a dateFin at midnight excludes a task dated at 10:00 that same
                // day.
                taches = taches.Where(i => i.Date >= (DateTime)dateDebut);
            }

            if (dateFin != null)
            {
                taches = taches.Where(i => i.Date <= (DateTime)dateFin);
            }

            if (codeEtatTravaux != null)
            {
                // EtatTravaux is compared through its integer value, so codeEtatTravaux is the
                // numeric value of the enum member.
                taches = taches.Where(i => (int)i.EtatTravaux == (int)codeEtatTravaux);
            }

            // Chooses a Tache subclass by type test. TypeTache.Administrative keeps tasks that are
            // none of the three subclasses, and a typeTacheId matching none of the four TypeTache
            // values adds no type filter at all.
            if (typeTacheId != null)
            {
                /*TypesTache*/
                if (typeTacheId == (int)TypeTache.Voirie)
                {
                    taches = taches.Where(i => i is TacheVoirie);
                }
                else if (typeTacheId == (int)TypeTache.EspaceVert)
                {
                    taches = taches.Where(i => i is TacheEspaceVert);
                }
                else if (typeTacheId == (int)TypeTache.Batiment)
                {
                    taches = taches.Where(i => i is TacheBatiment);
                }
                else if (typeTacheId == (int)TypeTache.Administrative)
                {
                    taches = taches.Where(i => !(i is TacheVoirie) && !(i is TacheEspaceVert) && !(i is TacheBatiment));
                }
            }

            if (typeActiviteId != null)
            {
                // The null check plus equality keeps only tasks whose nullable id is set and equal
                // to the argument; tasks with no value never match.
                taches = taches.Where(i => i.TypeActiviteId != null && i.TypeActiviteId == (int)typeActiviteId);
            }

            if (natureActiviteId != null)
            {
                taches = taches.Where(i => i.NatureActiviteId != null && i.NatureActiviteId == (int)natureActiviteId);
            }

            if (tiersExecutantId != null)
            {
                // tiersExecutantId is matched against ServiceExecutantId.
                taches = taches.Where(i => i.ServiceExecutantId != null && i.ServiceExecutantId == tiersExecutantId);
            }

            if (patrimoineId != null)
            {
                // FirstOrDefault(...) != null inside the Where is an existence test. A task is
                // kept when at least one of its equipment rows matches, and tasks without
                // equipment are dropped.
                taches = taches.Where(i => i.Equipements.FirstOrDefault(eq => eq.PatrimoineId == patrimoineId) != null);
            }

            if (naturePatrimoineId != null)
            {
                // Each equipment-based criterion is a separate existence test, so two criteria can
                // be met by different equipment of the same task; e.g. naturePatrimoineId may
                // match one equipment while numeroPatrimoine1 matches another.
                taches = taches.Where(i =>
                                        i.Equipements.FirstOrDefault(eq =>
                                            eq.Patrimoine.NaturePatrimoineId != null && eq.Patrimoine.NaturePatrimoineId == naturePatrimoineId) != null);
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine1))
            {
                // Exact, case-insensitive match on the patrimoine number of any linked equipment;
                // an equipment whose number is null or empty never matches. NumeroPatrimoine2
                // below works the same way.
                taches = taches.Where(i => i.Equipements.FirstOrDefault(eq =>
                                            !string.IsNullOrEmpty(eq.Patrimoine.NumeroPatrimoine1) && eq.Patrimoine.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper()) != null);
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine2))
            {
                taches = taches.Where(i => i.Equipements.FirstOrDefault(eq =>
                                            !string.IsNullOrEmpty(eq.Patrimoine.NumeroPatrimoine2) && eq.Patrimoine.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper()) != null);
            }

            if (!string.IsNullOrEmpty(codeSIGPatrimoine))
            {
                // The SIG code is looked up in the patrimoine's Caracteristiques, with a different
                // CaracteristiqueId for each patrimoine subclass: 107 for Batiment, 203 for
                // EspaceVert and 304 for Voirie. ValeurTexte is compared case-insensitively, and a
                // patrimoine of any other subclass never matches.
                taches = taches.Where(i =>
                        i.Equipements.FirstOrDefault(eq => 
                            (
                                eq.Patrimoine is Models.Patrimoine.Batiment &&
                                (((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 107 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null)
                            )
                            ||
                            (
                                eq.Patrimoine is Models.Patrimoine.EspaceVert &&
                                (((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 203 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null)
                            )
                            ||
                            (
                                eq.Patrimoine is Models.Patrimoine.Voirie &&
                                (((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 304 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null)
                            )

                        ) != null
                );
            }

            if (!string.IsNullOrEmpty(libelleCompletPatrimoine))
            {
                // Unlike the number filters, this is a substring match: "parc" finds a
                // LibelleComplet of "Grand Parc Nord". Uppercasing both sides makes the match
                // case-insensitive.
                taches = taches.Where(i => i.Equipements.FirstOrDefault(eq =>
                                            !string.IsNullOrEmpty(eq.Patrimoine.LibelleComplet) && eq.Patrimoine.LibelleComplet.ToUpper().Contains(libelleCompletPatrimoine.ToUpper())) != null);
            }

            if (quartierId != null)
            {
                // quartierId and secteurId are both matched against ClassificationId in the same
                // Classifications collection. When both are given, the task needs equipment
                // classified under each, possibly on two different pieces of equipment.
                taches = taches.Where(i =>
                                i.Equipements.FirstOrDefault(eq => (eq.Patrimoine as PatrimoineEquipement).Classifications.FirstOrDefault(pcl => pcl.ClassificationId == quartierId) != null) != null);
            }

            if (secteurId != null)
            {
                taches = taches.Where(i =>
                                i.Equipements.FirstOrDefault(eq => (eq.Patrimoine as PatrimoineEquipement).Classifications.FirstOrDefault(pcl => pcl.ClassificationId == secteurId) != null) != null);

            }

            // ToList executes the composed query before Context.Initialize(true). The returned
            // IQueryable only wraps the loaded list, so any further filtering by the caller no
            // longer reaches the database.
            taches = taches.ToList().AsQueryable();

            Context.Initialize(true);

            return taches;
        }
        /// <summary>
        /// Retourne la liste des taches simple corrspondantes aux criteres
        /// </summary>
        /// <param name="numeroTache"></param>
        /// <param name="dateDebut"></param>
        /// <param name="dateFin"></param>
        /// <param name="codeEtatTravaux"></param>
        /// <param name="typeTacheId"></param>
        /// <param name="typeActiviteId"></param>
        /// <param name="natureActiviteId"></param>
        /// <param name="tiersExecutantId"></param>
        /// <param name="patrimoineId"></param>
        /// <param name="naturePatrimoineId"></param>
        /// <param name="numeroPatrimoine1"></param>
        /// <param name="numeroPatrimoine2"></param>
        /// <param name="codeSIGPatrimoine"></param>
        /// <param name="libelleCompletPatrimoine"></param>
        /// <param name="quartierId"></param>
        /// <param name="secteurId"></param>
        /// <returns></returns>
        public IQueryable<Tache> GetTachesSimpleByCriteres(string numeroTache, DateTime? dateDebut, DateTime? dateFin, int? codeEtatTravaux,
                                int? typeTacheId, int? typeActiviteId, int? natureActiviteId, int? tiersExecutantId, int? patrimoineId,
                                int? naturePatrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIGPatrimoine, string libelleCompletPatrimoine,
                                int? quartierId, int? secteurId)
        {
            // Applies the same optional, ANDed criteria as GetByCriteres; the only difference is
            // the missing Include, so the returned tasks lack eagerly loaded Equipements.
            Context.Initialize();

            // Without Include, the equipment-based filters below still apply, because they become
            // part of the translated query instead of reading a loaded collection.
            IQueryable<Tache> taches = this.Set<Tache>()
                                                .AsNoTracking();

            if (!string.IsNullOrEmpty(numeroTache))
            {
                // Case-insensitive exact match on Numero; a task with an empty Numero is excluded.
                taches = taches.Where(i => !string.IsNullOrEmpty(i.Numero) && i.Numero.ToUpper() == numeroTache.ToUpper());
            }

            if (dateDebut != null)
            {
                taches = taches.Where(i => i.Date >= (DateTime)dateDebut);
            }

            if (dateFin != null)
            {
                taches = taches.Where(i => i.Date <= (DateTime)dateFin);
            }

            if (codeEtatTravaux != null)
            {
                // Numeric comparison of EtatTravaux, as in GetByCriteres.
                taches = taches.Where(i => (int)i.EtatTravaux == (int)codeEtatTravaux);
            }

            if (typeTacheId != null)
            {
                /*TypesTache*/
                if (typeTacheId == (int)TypeTache.Voirie)
                {
                    taches = taches.Where(i => i is TacheVoirie);
                }
                else if (typeTacheId == (int)TypeTache.EspaceVert)
                {
                    taches = taches.Where(i => i is TacheEspaceVert);
                }
                else if (typeTacheId == (int)TypeTache.Batiment)
                {
                    taches = taches.Where(i => i is TacheBatiment);
                }
                else if (typeTacheId == (int)TypeTache.Administrative)
                {
                    // Administrative means not any of the three subclasses; a typeTacheId matching
                    // none of the four values leaves the type unfiltered.
                    taches = taches.Where(i => !(i is TacheVoirie) && !(i is TacheEspaceVert) && !(i is TacheBatiment));
                }
            }

            if (typeActiviteId != null)
            {
                taches = taches.Where(i => i.TypeActiviteId != null && i.TypeActiviteId == (int)typeActiviteId);
            }

            if (natureActiviteId != null)
            {
                taches = taches.Where(i => i.NatureActiviteId != null && i.NatureActiviteId == (int)natureActiviteId);
            }

            if (tiersExecutantId != null)
            {
                taches = taches.Where(i => i.ServiceExecutantId != null && i.ServiceExecutantId == tiersExecutantId);
            }

            if (patrimoineId != null)
            {
                // Existence test over equipment: one matching PatrimoineId is enough, and a task
                // with no equipment is excluded.
                taches = taches.Where(i => i.Equipements.FirstOrDefault(eq => eq.PatrimoineId == patrimoineId) != null);
            }

            if (naturePatrimoineId != null)
            {
                taches = taches.Where(i =>
                                        i.Equipements.FirstOrDefault(eq =>
                                            eq.Patrimoine.NaturePatrimoineId != null && eq.Patrimoine.NaturePatrimoineId == naturePatrimoineId) != null);
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine1))
            {
                taches = taches.Where(i => i.Equipements.FirstOrDefault(eq =>
                                            !string.IsNullOrEmpty(eq.Patrimoine.NumeroPatrimoine1) && eq.Patrimoine.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper()) != null);
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine2))
            {
                taches = taches.Where(i => i.Equipements.FirstOrDefault(eq =>
                                            !string.IsNullOrEmpty(eq.Patrimoine.NumeroPatrimoine2) && eq.Patrimoine.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper()) != null);
            }

            if (!string.IsNullOrEmpty(codeSIGPatrimoine))
            {
                // Same per-subclass CaracteristiqueId lookup as in GetByCriteres; a SIG code
                // stored under another characteristic id does not match.
                taches = taches.Where(i =>
                        i.Equipements.FirstOrDefault(eq =>
                            (
                                eq.Patrimoine is Models.Patrimoine.Batiment &&
                                (((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 107 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null)
                            )
                            ||
                            (
                                eq.Patrimoine is Models.Patrimoine.EspaceVert &&
                                (((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 203 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null)
                            )
                            ||
                            (
                                eq.Patrimoine is Models.Patrimoine.Voirie &&
                                (((eq.Patrimoine as PatrimoineEquipement).Caracteristiques.FirstOrDefault(c => c.CaracteristiqueId == 304 && c.ValeurTexte.ToUpper() == codeSIGPatrimoine.ToUpper())) != null)
                            )

                        ) != null
                );
            }

            if (!string.IsNullOrEmpty(libelleCompletPatrimoine))
            {
                // Substring, case-insensitive search in LibelleComplet of any linked patrimoine.
                taches = taches.Where(i => i.Equipements.FirstOrDefault(eq =>
                                            !string.IsNullOrEmpty(eq.Patrimoine.LibelleComplet) && eq.Patrimoine.LibelleComplet.ToUpper().Contains(libelleCompletPatrimoine.ToUpper())) != null);
            }

            if (quartierId != null)
            {
                taches = taches.Where(i =>
                                i.Equipements.FirstOrDefault(eq => (eq.Patrimoine as PatrimoineEquipement).Classifications.FirstOrDefault(pcl => pcl.ClassificationId == quartierId) != null) != null);
            }

            if (secteurId != null)
            {
                taches = taches.Where(i =>
                                i.Equipements.FirstOrDefault(eq => (eq.Patrimoine as PatrimoineEquipement).Classifications.FirstOrDefault(pcl => pcl.ClassificationId == secteurId) != null) != null);

            }

            // Materializes the results before Context.Initialize(true), as the other methods do.
            taches = taches.ToList().AsQueryable();

            Context.Initialize(true);

            return taches;
        }
        #endregion
    }
}
