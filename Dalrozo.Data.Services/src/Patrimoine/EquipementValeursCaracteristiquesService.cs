/*
 * Reads and writes the characteristic values attached to patrimoine equipment, building on the
 * generic Service<T> base whose Queries, OnModified and after-save hooks it overrides.
 * GetByCriteres narrows values by patrimoine, number, SIG code, characteristic and category, and
 * can pad the result with unsaved entries built from default values. GetForExport resolves
 * matching Batiment, EspaceVert and Voirie records into ids, which GetForSIG then flattens into
 * text export rows. On save, OnModified turns a second add for the same patrimoine and
 * characteristic into an update, reconciles multiple-choice rows, writes a relevé snapshot when
 * the characteristic asks for one and refreshes the patrimoine label through PatrimoineService;
 * the after-add and after-update hooks then ask that service to re-evaluate the patrimoine.
 * GetByCriteres and GetForExport switch context flags off while they run and set them to fixed
 * values afterward.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Entity service for EquipementValeurCaracteristique; the two configuration services are read
    /// only by the file-name lookup, and PatrimoineService is called back during saves for label
    /// updates and evaluation.
    /// </summary>
    public class EquipementValeursCaracteristiquesService : Service<EquipementValeurCaracteristique>, IEquipementValeursCaracteristiquesService, ISupportUtilisateursService
    {
        /// <summary>
        /// Application-level settings, the fallback for the documents root when the user setting is
        /// blank.
        /// </summary>
        private IConfigurationApplicationService m_configurationApplicationService;
        /// <summary>
        /// User-level settings, consulted first for the documents root when resolving an
        /// attachment's file name.
        /// </summary>
        private IConfigurationUtilisateurService m_configurationUtilisateurService;

        /// <summary>
        /// Keeps the injected services; the database context itself goes to the base class, and the
        /// rest of this class reaches it through Context and Set&lt;T&gt;.
        /// </summary>
        public EquipementValeursCaracteristiquesService(IDbContext dbContext,
            IConfigurationApplicationService configurationApplicationService,
            IConfigurationUtilisateurService configurationUtilisateurService,
            IUtilisateursService utilisateursService,
            IPatrimoineService patrimoineService)
            : base(dbContext)
        {
            m_configurationApplicationService = configurationApplicationService;
            m_configurationUtilisateurService = configurationUtilisateurService;
            UtilisateursService = utilisateursService;
            PatrimoineService = patrimoineService;
        }

        public IUtilisateursService UtilisateursService { get; set; }

        /// <summary>
        /// Used by OnModified to compute and store the patrimoine label, and by EvaluerPatrimoine
        /// after each add or update.
        /// </summary>
        public IPatrimoineService PatrimoineService { get; set; }

        /// <summary>
        /// Returns untracked values of one patrimoine whose characteristic is active, with list
        /// entries and relevé links loaded. On PostgreSQL the rows are fetched at once and wrapped
        /// with AsQueryable, so any operator a caller chains runs in memory; on other providers the
        /// query stays deferred and further operators are translated to SQL when it is enumerated.
        /// </summary>
        public IQueryable<EquipementValeurCaracteristique> GetByPatrimoineId(int patrimoineId)
        {
            if (Context.IsPostgre())
            {
                return Set<EquipementValeurCaracteristique>().Where(evc => evc.Caracteristique.Actif).Include(evc => evc.EquipementValeurCaracteristiqueListes).Include(evc=> evc.EquipementReleveCaracteristiques).Where(evc => evc.PatrimoineId == patrimoineId).AsNoTracking().ToList().AsQueryable();
            }
            return Set<EquipementValeurCaracteristique>().Where(c => c.Caracteristique.Actif).Include(evc => evc.EquipementValeurCaracteristiqueListes).Include(evc => evc.EquipementReleveCaracteristiques).Where(evc => evc.PatrimoineId == patrimoineId).AsNoTracking();
        }

        /// <summary>
        /// Every query built from Queries, including those of GetById, GetByIdWithTracking and
        /// GetByCriteres, carries the two child collections, so callers can read list entries and
        /// relevé links without further loading.
        /// </summary>
        public override IQueryable<EquipementValeurCaracteristique> Queries(DateTime? upsizeTs = null)
        {
            return base.Queries(upsizeTs).Include(evc => evc.EquipementValeurCaracteristiqueListes).Include(evc=>evc.EquipementReleveCaracteristiques);
        }

        /// <summary>
        /// Returns the value with the given id, or null; the result is untracked, so the context
        /// does not see changes made to it.
        /// </summary>
        public override EquipementValeurCaracteristique GetById(int id)
        {
            return Queries().Include(evc => evc.EquipementValeurCaracteristiqueListes).Include(evc => evc.EquipementReleveCaracteristiques).Where(evc => evc.Id == id).AsNoTracking().FirstOrDefault();
        }

        /// <summary>
        /// Same lookup as GetById, but the entity stays tracked, so changes made to it are picked
        /// up by the context's change detection on the next save.
        /// </summary>
        public EquipementValeurCaracteristique GetByIdWithTracking(int id)
        {
            return Queries().Include(evc => evc.EquipementValeurCaracteristiqueListes).Include(evc => evc.EquipementReleveCaracteristiques).Where(evc => evc.Id == id).FirstOrDefault();
        }

        /// <summary>
        /// Builds the query from nullable criteria; each one given narrows the result, and they
        /// combine as AND. With includeDefaultValues true, each patrimoine-level criterion that
        /// resolves a PatrimoineEquipement fetches the current results and adds an unsaved entry
        /// with Id -1 for every characteristic of that patrimoine's type that has a default but no
        /// value in the results. From then on criteria is an in-memory list and every later filter
        /// runs in memory; without the flag the query stays deferred until the caller enumerates
        /// it.
        /// </summary>
        public IQueryable<EquipementValeurCaracteristique> GetByCriteres(int? patrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIG, int? caracteristiqueId, int? categorieId = null, bool? includeDefaultValues = false)
        {
            // Change detection is off only while the query is composed; it is set to true at the
            // end, so a deferred result is executed by the caller with detection on again.
            Context.AutoDetectChangesEnabled = false;

            // Untracked starting query with both child collections loaded.
            IQueryable<EquipementValeurCaracteristique> criteria = Queries().Include(evc => evc.EquipementValeurCaracteristiqueListes).Include(evc => evc.EquipementReleveCaracteristiques).AsNoTracking();


            #region les patrimoines
            if (patrimoineId.HasValue)
            {
                criteria = criteria.Where(pc => pc.PatrimoineId == patrimoineId.Value);
                // Defaults are added only when the flag is true; null and false both skip this
                // step.
                if (includeDefaultValues.HasValue && includeDefaultValues.Value)
                {
                    // When the id matches no PatrimoineEquipement, no defaults are added and
                    // criteria remains the plain filtered query.
                    PatrimoineEquipement patrimoine = Set<PatrimoineEquipement>().FirstOrDefault(x => x.Id == patrimoineId.Value);
                    if (patrimoine != null)
                    {
                        List<EquipementValeurCaracteristique> equipementValeurCaracteristiques = criteria.AsNoTracking().ToList();
                        // Candidate characteristics are those whose category has the same
                        // TypePatrimoine as the patrimoine; both enums are compared as integers.
                        // Every stored default row is then read without a filter and searched in
                        // memory.
                        List<Caracteristique> caracteristiques = Set<Caracteristique>().Include(c => c.CategorieCaracteristique).Where(x => (int)x.CategorieCaracteristique.TypePatrimoine == (int)patrimoine.TypePatrimoine).AsNoTracking().ToList();
                        List<CaracteristiqueValeurDefaut> caracteristiqueValeurDefauts = Set<CaracteristiqueValeurDefaut>().AsNoTracking().ToList();
                        foreach (Caracteristique c in caracteristiques)
                        {
                            // A characteristic gets an entry only if no fetched value already uses
                            // it and a default exists; if it has several defaults, the first one
                            // found is used. Example: the type has characteristics 5 and 6, a
                            // value is stored for 5 and defaults exist for both, so one entry is
                            // added, for 6.
                            if (equipementValeurCaracteristiques.FirstOrDefault(x => x.CaracteristiqueId == c.Id) == null && caracteristiqueValeurDefauts.FirstOrDefault(x => x.CaracteristiqueId == c.Id) != null)
                            {
                                CaracteristiqueValeurDefaut temp = caracteristiqueValeurDefauts.FirstOrDefault(x => x.CaracteristiqueId == c.Id);
                                EquipementValeurCaracteristique evc = new EquipementValeurCaracteristique();
                                evc.Caracteristique = c;
                                evc.EquipementReleveCaracteristiques = new List<EquipementReleveCaracteristique>();
                                evc.EquipementValeurCaracteristiqueListes = new List<EquipementValeurCaracteristiqueListe>();
                                evc.PatrimoineId = patrimoine.Id;
                                evc.CaracteristiqueId = c.Id;
                                evc.CaracteristiqueListeId = temp.CaracteristiqueListeId;
                                evc.ValeurDate = temp.ValeurDate;
                                evc.ValeurNumerique = temp.ValeurNumerique;
                                evc.ValeurTexte = temp.ValeurTexte;
                                // Every entry built from a default shares Id -1, so the id cannot
                                // tell two such entries apart.
                                evc.Id = -1;
                                evc.TimeStamp = temp.TimeStamp;
                                equipementValeurCaracteristiques.Add(evc);
                            }
                        }
                        // From here criteria is LINQ to Objects over the list, holding stored
                        // values and default entries together.
                        criteria = equipementValeurCaracteristiques.AsQueryable();
                    }
                }
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine1))
            {
                // Matching on NumeroPatrimoine1 ignores case, and patrimoines without that number
                // never match.
                // The matching patrimoines are read first, so the filter also applies when an
                // earlier default fill made criteria an in-memory list.
                var patrimoineIds = Set<Dalrozo.Data.Models.Patrimoine.Patrimoine>().Where(pat => pat.NumeroPatrimoine1 != null && pat.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper()).Select(pat => pat.Id).ToList();
                // Contains on the id list becomes an IN clause while criteria is still a database
                // query, and a list lookup once it is in memory. When no patrimoine matches, the
                // list is empty and every row is filtered out.
                criteria = criteria.Where(evc => patrimoineIds.Contains(evc.PatrimoineId));

                if (includeDefaultValues.HasValue && includeDefaultValues.Value)
                {
                    // Defaults are built for the first PatrimoineEquipement whose number matches,
                    // ignoring case. If several share the number, values of all of them pass the
                    // filter above, but only that first one gets default entries.
                    PatrimoineEquipement patrimoine = Set<PatrimoineEquipement>().FirstOrDefault(x => x.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper());
                    if (patrimoine != null)
                    {
                        // The presence check ignores PatrimoineId, so any value in this list for a
                        // characteristic, whether a stored row or an entry from an earlier default
                        // fill, prevents a new default entry for it.
                        List<EquipementValeurCaracteristique> equipementValeurCaracteristiques = criteria.AsNoTracking().ToList();
                        List<Caracteristique> caracteristiques = Set<Caracteristique>().Include(c => c.CategorieCaracteristique).Where(x => (int)x.CategorieCaracteristique.TypePatrimoine == (int)patrimoine.TypePatrimoine).AsNoTracking().ToList();
                        List<CaracteristiqueValeurDefaut> caracteristiqueValeurDefauts = Set<CaracteristiqueValeurDefaut>().AsNoTracking().ToList();
                        foreach (Caracteristique c in caracteristiques)
                        {
                            if (equipementValeurCaracteristiques.FirstOrDefault(x => x.CaracteristiqueId == c.Id) == null && caracteristiqueValeurDefauts.FirstOrDefault(x => x.CaracteristiqueId == c.Id) != null)
                            {
                                CaracteristiqueValeurDefaut temp = caracteristiqueValeurDefauts.FirstOrDefault(x => x.CaracteristiqueId == c.Id);
                                EquipementValeurCaracteristique evc = new EquipementValeurCaracteristique();
                                evc.Caracteristique = c;
                                evc.EquipementReleveCaracteristiques = new List<EquipementReleveCaracteristique>();
                                evc.EquipementValeurCaracteristiqueListes = new List<EquipementValeurCaracteristiqueListe>();
                                evc.PatrimoineId = patrimoine.Id;
                                evc.CaracteristiqueId = c.Id;
                                evc.CaracteristiqueListeId = temp.CaracteristiqueListeId;
                                evc.ValeurDate = temp.ValeurDate;
                                evc.ValeurNumerique = temp.ValeurNumerique;
                                evc.ValeurTexte = temp.ValeurTexte;
                                evc.Id = -1;
                                evc.TimeStamp = temp.TimeStamp;
                                equipementValeurCaracteristiques.Add(evc);
                            }
                        }
                        criteria = equipementValeurCaracteristiques.AsQueryable();
                    }
                }
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine2))
            {
                // Same case-insensitive matching as for NumeroPatrimoine1, applied to the second
                // number; patrimoines without one never match.
                var patrimoineIds = Set<Dalrozo.Data.Models.Patrimoine.Patrimoine>().Where(pat => pat.NumeroPatrimoine2 != null && pat.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper()).Select(pat => pat.Id).ToList();
                criteria = criteria.Where(evc => patrimoineIds.Contains(evc.PatrimoineId));

                if (includeDefaultValues.HasValue && includeDefaultValues.Value)
                {
                    // As with the first number, only the first matching PatrimoineEquipement
                    // receives default entries.
                    PatrimoineEquipement patrimoine = Set<PatrimoineEquipement>().FirstOrDefault(x => x.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper());
                    if (patrimoine != null)
                    {
                        List<EquipementValeurCaracteristique> equipementValeurCaracteristiques = criteria.AsNoTracking().ToList();
                        List<Caracteristique> caracteristiques = Set<Caracteristique>().Include(c => c.CategorieCaracteristique).Where(x => (int)x.CategorieCaracteristique.TypePatrimoine == (int)patrimoine.TypePatrimoine).AsNoTracking().ToList();
                        List<CaracteristiqueValeurDefaut> caracteristiqueValeurDefauts = Set<CaracteristiqueValeurDefaut>().AsNoTracking().ToList();
                        foreach (Caracteristique c in caracteristiques)
                        {
                            if (equipementValeurCaracteristiques.FirstOrDefault(x => x.CaracteristiqueId == c.Id) == null && caracteristiqueValeurDefauts.FirstOrDefault(x => x.CaracteristiqueId == c.Id) != null)
                            {
                                CaracteristiqueValeurDefaut temp = caracteristiqueValeurDefauts.FirstOrDefault(x => x.CaracteristiqueId == c.Id);
                                EquipementValeurCaracteristique evc = new EquipementValeurCaracteristique();
                                evc.Caracteristique = c;
                                evc.EquipementReleveCaracteristiques = new List<EquipementReleveCaracteristique>();
                                evc.EquipementValeurCaracteristiqueListes = new List<EquipementValeurCaracteristiqueListe>();
                                evc.PatrimoineId = patrimoine.Id;
                                evc.CaracteristiqueId = c.Id;
                                evc.CaracteristiqueListeId = temp.CaracteristiqueListeId;
                                evc.ValeurDate = temp.ValeurDate;
                                evc.ValeurNumerique = temp.ValeurNumerique;
                                evc.ValeurTexte = temp.ValeurTexte;
                                evc.Id = -1;
                                evc.TimeStamp = temp.TimeStamp;
                                equipementValeurCaracteristiques.Add(evc);
                            }
                        }
                        criteria = equipementValeurCaracteristiques.AsQueryable();
                    }
                }
            }

            if (!string.IsNullOrEmpty(codeSIG))
            {
                // A patrimoine matches when it is a Batiment whose characteristic 107 value, an
                // EspaceVert whose characteristic 203 value or a Voirie whose characteristic 304
                // value has text equal to codeSIG, ignoring case; other types never match. As in
                // the number filters, the ids are read into memory before filtering.
                var patrimoineIds = Set<PatrimoineEquipement>()
                 .Where(pa => (pa is Models.Patrimoine.Batiment &&  pa.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 107 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                || (pa is Models.Patrimoine.EspaceVert && pa.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 203 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                || (pa is Models.Patrimoine.Voirie && pa.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 304 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                ).Select(pa => pa.Id).ToList();
                criteria = criteria.Where(evc => patrimoineIds.Contains(evc.PatrimoineId));

                if (includeDefaultValues.HasValue && includeDefaultValues.Value)
                {
                    // The same predicate picks the patrimoine that receives default entries; when
                    // several share the code, only the first match gets them.
                    PatrimoineEquipement patrimoine = Set<PatrimoineEquipement>().FirstOrDefault(x => (x is Models.Patrimoine.Batiment && x.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 107 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                || (x is Models.Patrimoine.EspaceVert && x.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 203 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                || (x is Models.Patrimoine.Voirie && x.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 304 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null));
                    if (patrimoine != null)
                    {
                        List<EquipementValeurCaracteristique> equipementValeurCaracteristiques = criteria.AsNoTracking().ToList();
                        List<Caracteristique> caracteristiques = Set<Caracteristique>().Include(c => c.CategorieCaracteristique).Where(x => (int)x.CategorieCaracteristique.TypePatrimoine == (int)patrimoine.TypePatrimoine).AsNoTracking().ToList();
                        List<CaracteristiqueValeurDefaut> caracteristiqueValeurDefauts = Set<CaracteristiqueValeurDefaut>().AsNoTracking().ToList();
                        foreach (Caracteristique c in caracteristiques)
                        {
                            if (equipementValeurCaracteristiques.FirstOrDefault(x => x.CaracteristiqueId == c.Id) == null && caracteristiqueValeurDefauts.FirstOrDefault(x => x.CaracteristiqueId == c.Id) != null)
                            {
                                CaracteristiqueValeurDefaut temp = caracteristiqueValeurDefauts.FirstOrDefault(x => x.CaracteristiqueId == c.Id);
                                EquipementValeurCaracteristique evc = new EquipementValeurCaracteristique();
                                evc.Caracteristique = c;
                                evc.EquipementReleveCaracteristiques = new List<EquipementReleveCaracteristique>();
                                evc.EquipementValeurCaracteristiqueListes = new List<EquipementValeurCaracteristiqueListe>();
                                evc.PatrimoineId = patrimoine.Id;
                                evc.CaracteristiqueId = c.Id;
                                evc.CaracteristiqueListeId = temp.CaracteristiqueListeId;
                                evc.ValeurDate = temp.ValeurDate;
                                evc.ValeurNumerique = temp.ValeurNumerique;
                                evc.ValeurTexte = temp.ValeurTexte;
                                evc.Id = -1;
                                evc.TimeStamp = temp.TimeStamp;
                                equipementValeurCaracteristiques.Add(evc);
                            }
                        }
                        criteria = equipementValeurCaracteristiques.AsQueryable();
                    }
                }
            }


            #endregion

            #region les autres caractéristiques
            // These filters run after any default fill, so they apply to default entries too; a
            // default entry carries both CaracteristiqueId and its loaded Caracteristique.
            if (caracteristiqueId.HasValue)
            {
                criteria = criteria.Where(pc => pc.CaracteristiqueId == caracteristiqueId.Value);
            }

            if (categorieId.HasValue)
            {
                // Reaches CategorieId through the Caracteristique navigation, which becomes a join
                // in SQL while the query is still deferred.
                criteria = criteria.Where(pc => pc.Caracteristique.CategorieId == categorieId.Value);
            }
            #endregion

            // Set to true, not to whatever value it had before the call.
            Context.AutoDetectChangesEnabled = true;

            return criteria.AsNoTracking();
        }

        /// <summary>
        /// Applies the same criteria as GetByCriteres, but to patrimoines rather than values,
        /// restricted to Batiment, EspaceVert and Voirie records that have a CodeTypeEquipement;
        /// the matching ids are handed to GetForSIG. No default values are added here.
        /// </summary>
        public IEnumerable<EquipementValeurCaracteristiqueWS> GetForExport(int? patrimoineId = null, string numeroPatrimoine1 = null, string numeroPatrimoine2 = null, string codeSIG = null, int? caracteristiqueId = null, int? categorieId = null)
        {
            // Change detection, lazy loading and proxy creation are off and the timeout is 0 for
            // the whole export. They are set to true and 300 only after GetForSIG returns, so an
            // exception from it leaves them as set here.
            Context.AutoDetectChangesEnabled = false;
            Context.LazyLoadingEnabled = false;
            Context.ProxyCreationEnabled = false;
            Context.CommandTimeout = 0;

            #region données à exporter
            IQueryable<PatrimoineEquipement> patrimoines = Set<PatrimoineEquipement>().Where(x => (x is Models.Patrimoine.Batiment || x is Models.Patrimoine.EspaceVert || x is Models.Patrimoine.Voirie) && x.CodeTypeEquipement != null).AsNoTracking();

            #region les patrimoines
            if (patrimoineId.HasValue)
            {
                patrimoines = patrimoines.Where(x => x.Id == patrimoineId.Value);
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine1))
            {
                // An empty or missing number on the patrimoine never matches; the comparison
                // ignores case.
                patrimoines = patrimoines.Where(x => !string.IsNullOrEmpty(x.NumeroPatrimoine1) && x.NumeroPatrimoine1.ToUpper() == numeroPatrimoine1.ToUpper());
            }

            if (!string.IsNullOrEmpty(numeroPatrimoine2))
            {
                patrimoines = patrimoines.Where(x => !string.IsNullOrEmpty(x.NumeroPatrimoine2) && x.NumeroPatrimoine2.ToUpper() == numeroPatrimoine2.ToUpper());
            }

            if (!string.IsNullOrEmpty(codeSIG))
            {
                // Same pairing of type and characteristic id as in GetByCriteres: 107 for
                // Batiment, 203 for EspaceVert, 304 for Voirie.
                patrimoines = patrimoines.Where(x => (x is Models.Patrimoine.Batiment && x.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 107 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                || (x is Models.Patrimoine.EspaceVert && x.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 203 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null)
                || (x is Models.Patrimoine.Voirie && x.Caracteristiques.FirstOrDefault(pct => pct.CaracteristiqueId == 304 && !string.IsNullOrEmpty(pct.ValeurTexte) && pct.ValeurTexte.ToUpper() == codeSIG.ToUpper()) != null));
            }
            #endregion
            #endregion

            // ToList runs the patrimoine query once; GetForSIG returns a list, so all database
            // work is finished before the context settings are changed back.
            var criteria = GetForSIG(patrimoines.Select(x => x.Id).ToList(), caracteristiqueId, categorieId);

            Context.AutoDetectChangesEnabled = true;
            Context.LazyLoadingEnabled = true;
            Context.ProxyCreationEnabled = true;
            Context.CommandTimeout = 300;

            return criteria;
        }

        /// <summary>
        /// Save hook called with the pending state. It first makes sure Caracteristique is loaded,
        /// because the type check, the relevé flag and the label refresh below all read it. An add
        /// for a patrimoine and characteristic pair that already has a stored value becomes an
        /// update of that row; the base hook then runs with the resulting state, followed by
        /// multiple-choice rows, relevé history and the patrimoine label.
        /// </summary>
        protected override void OnModified(EntityState entityState, EquipementValeurCaracteristique entity)
        {
            if (entity.Caracteristique == null)
            {
                entity.Caracteristique = Set<Caracteristique>().FirstOrDefault(c => c.Id == entity.CaracteristiqueId);
            }

            // Keeps one stored value per patrimoine and characteristic on this path: the new
            // entity is detached, takes the existing row's id and is re-registered as an update.
            // Example: adding characteristic 12 for patrimoine 40 when row 900 already holds that
            // pair makes the entity row 900, updated.
            if (entityState == EntityState.Added)
            {
                EquipementValeurCaracteristique original = Set<EquipementValeurCaracteristique>().Include(evc => evc.Caracteristique).AsNoTracking().FirstOrDefault(evc => evc.CaracteristiqueId == entity.CaracteristiqueId && evc.PatrimoineId == entity.PatrimoineId);
                if (original != null)
                {
                    ((DbContext)Context).Entry(entity).State = System.Data.Entity.EntityState.Detached;
                    // The local state changes too, so base.OnModified and the relevé and label
                    // steps below treat this save as an update.
                    entityState = EntityState.Updated;
                    entity.Id = original.Id;
                    // Replaces the navigation with the one read, untracked, along with the
                    // existing row.
                    entity.Caracteristique = original.Caracteristique;
                    ((IContext)Context).Update(entity);
                }
            }
            base.OnModified(entityState, entity);
            if (entity.Caracteristique != null)
            {
                // Only multiple-choice characteristics keep their selections as separate list
                // rows.
                if (entity.Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.ListeMultiple)
                {
                    // The stored list rows are matched on CaracteristiqueListeId. Stored rows that
                    // are no longer in the entity's list are deleted, and
                    // entity items not yet present are appended. When the entity's list is null,
                    // nothing is dropped or added.
                    List<EquipementValeurCaracteristiqueListe> listeMultiples = Set<EquipementValeurCaracteristiqueListe>().Where(x => x.EquipementValeurCaracteristiqueId == entity.Id).ToList();
                    List<EquipementValeurCaracteristiqueListe> itemsToRemove = new List<EquipementValeurCaracteristiqueListe>();
                    foreach (var vcl in listeMultiples)
                    {
                        if (entity.EquipementValeurCaracteristiqueListes != null && entity.EquipementValeurCaracteristiqueListes.FirstOrDefault(x => x.CaracteristiqueListeId == vcl.CaracteristiqueListeId) == null)
                        {
                            itemsToRemove.Add(vcl);
                        }
                    }

                    foreach (var item in itemsToRemove)
                    {
                        Set<EquipementValeurCaracteristiqueListe>().Remove(item);
                        // Also dropped from the local list, so the loop below compares against the
                        // surviving rows only.
                        listeMultiples.Remove(item);
                    }


                    if (entity.EquipementValeurCaracteristiqueListes != null)
                    {
                        foreach (var vcl in entity.EquipementValeurCaracteristiqueListes)
                        {
                            // A selection counts as present when a stored row with this entity's
                            // id has the same CaracteristiqueListeId; after an add is switched to
                            // an update, entity.Id is the existing row's id.
                            if (listeMultiples.FirstOrDefault(x => x.EquipementValeurCaracteristiqueId == entity.Id && x.CaracteristiqueListeId == vcl.CaracteristiqueListeId) == null)
                            {
                                listeMultiples.Add(vcl);
                            }
                        }
                    }
                }

                #region gestion releve

                // Each save of a characteristic marked Releve records a new
                // ValeurCaracteristiqueReleve holding the current value fields; this code removes
                // no earlier snapshot.
                if (entity.Caracteristique.Releve)
                {
                    // Les valeurs de la caractéristiques versées au releve
                    IDbSet<ValeurCaracteristiqueReleve> valeurCaracteristiqueReleves = Set<ValeurCaracteristiqueReleve>();
                    var valeurReleve = new ValeurCaracteristiqueReleve();
                    valeurReleve.CaracteristiqueListeId = entity.CaracteristiqueListeId;
                    valeurReleve.ValeurNumerique = entity.ValeurNumerique;
                    valeurReleve.ValeurTexte = entity.ValeurTexte;
                    valeurReleve.ValeurDate = entity.ValeurDate;

                    // The snapshot takes the entity's own DateReleve when it has one, and
                    // otherwise the time from GetCurrentDateTime.
                    if (entity.DateReleve.HasValue)
                    {
                        valeurReleve.DateReleve = entity.DateReleve;
                    }
                    else
                    {
                        valeurReleve.DateReleve = GetCurrentDateTime();
                    }

                    valeurCaracteristiqueReleves.Add(valeurReleve);
                    // For multiple-choice values, every selected item also gets a list row under
                    // the snapshot, added both to its own set and to the snapshot's collection,
                    // which is created on first use.
                    if (entity.Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.ListeMultiple
                        && entity.EquipementValeurCaracteristiqueListes != null)
                    {
                        IDbSet<ValeurCaracteristiqueListeReleve> valeurCaracteristiqueListeReleves = Set<ValeurCaracteristiqueListeReleve>();
                        foreach (var vcl in entity.EquipementValeurCaracteristiqueListes)
                        {
                            var vclr = new ValeurCaracteristiqueListeReleve();
                            vclr.ReleveId = valeurReleve.Id;
                            vclr.Releve = valeurReleve;
                            vclr.CaracteristiqueListeId = vcl.CaracteristiqueListeId;
                            valeurCaracteristiqueListeReleves.Add(vclr);
                            if (valeurReleve.ValeurCaracteristiqueListeReleves == null)
                            {
                                valeurReleve.ValeurCaracteristiqueListeReleves = new List<ValeurCaracteristiqueListeReleve>();
                            }
                            valeurReleve.ValeurCaracteristiqueListeReleves.Add(vclr);
                        }
                    }

                    // Envoie dans la table de liaison EquipementReleveCaracteristique
                    IDbSet<EquipementReleveCaracteristique> equipementReleveCaracteristiques = Set<EquipementReleveCaracteristique>();
                    // On update, the existing link rows are loaded, attached as Unchanged and
                    // passed to Update. They then replace the entity's collection, so the new link
                    // added below joins the stored history rather than whatever collection the
                    // caller sent.
                    if (entityState == EntityState.Updated) 
                    {
                        var oldOnesToUpdate = equipementReleveCaracteristiques.Where(x => x.EquipementValeurCaracteristiqueId == entity.Id).ToList();
                        foreach (var releve in oldOnesToUpdate)
                        {
                            ((DbContext)Context).Entry(releve).State = System.Data.Entity.EntityState.Unchanged;
                            ((IContext)Context).Update(releve);
                        }
                        entity.EquipementReleveCaracteristiques = oldOnesToUpdate;

                    }
                    // The new link row ties this value to the snapshot through both ids and
                    // navigations. On an add, entity.EquipementReleveCaracteristiques must be
                    // non-null for the final Add to succeed.
                    var equipementReleveCaracteristique = new EquipementReleveCaracteristique();
                    equipementReleveCaracteristique.EquipementValeurCaracteristiqueId = entity.Id;
                    equipementReleveCaracteristique.EquipementValeurCaracteristique = entity;
                    equipementReleveCaracteristique.ValeurCaracteristiqueReleveId = valeurReleve.Id;
                    equipementReleveCaracteristique.ValeurCaracteristiqueReleve = valeurReleve;
                    equipementReleveCaracteristiques.Add(equipementReleveCaracteristique);
                    entity.EquipementReleveCaracteristiques.Add(equipementReleveCaracteristique);
                }
                #endregion
                // Deletes and other states skip the label refresh. The patrimoine is read only if
                // it has a CodeTypeEquipement and at least one Affectation, with its
                // characteristic values, their list items and multiple-choice rows loaded eagerly.
                if (entityState == EntityState.Added || entityState == EntityState.Updated)
                {
                    PatrimoineEquipement pat = Set<PatrimoineEquipement>().Where(x => x.CodeTypeEquipement != null && x.Affectations.Any()).Include("Caracteristiques.Caracteristique").Include("Caracteristiques.CaracteristiqueListe").Include("Caracteristiques.EquipementValeurCaracteristiqueListes.EquipementValeurCaracteristique").FirstOrDefault(x => x.Id == entity.PatrimoineId);
                    // The label is computed for this one characteristic id and stored only when it
                    // is not empty.
                    var libelle = PatrimoineService.GetLibelle(pat, new List<int>() { entity.Caracteristique.Id });
                    if (!string.IsNullOrEmpty(libelle)) PatrimoineService.UpdateLabel(pat, libelle);
                }
            }
        }

        public override void OnAfterAdded(EquipementValeurCaracteristique entity)
        {
            base.OnAfterAdded(entity);
            EvaluerPatrimoine(entity);
        }

        public override void OnAfterUpdated(EquipementValeurCaracteristique entity)
        {
            base.OnAfterUpdated(entity);
            EvaluerPatrimoine(entity);
        }

        /// <summary>
        /// Loads the value's patrimoine under the same condition as the label refresh, a
        /// CodeTypeEquipement and at least one Affectation. It passes the result to
        /// PatrimoineService with the characteristic id, passing null when the condition does not
        /// hold.
        /// </summary>
        private void EvaluerPatrimoine(EquipementValeurCaracteristique entity)
        {
            var patrimoine = Set<PatrimoineEquipement>().Where(x => x.CodeTypeEquipement != null && x.Affectations.Any()).Where(x => x.Id == entity.PatrimoineId).FirstOrDefault();
            PatrimoineService.EvaluerPatrimoine(patrimoine, entity.CaracteristiqueId);
        }

        /// <summary>
        /// Returns null when the value does not exist or has no attachment, and an empty string
        /// when the attachment row is missing or has no file name. Find returns an entity the
        /// context already tracks before querying the database.
        /// </summary>
        public string GetFileName(int id)
        {
            var valeur = Context.Set<EquipementValeurCaracteristique>().Find(id);

            if (valeur == null || !valeur.PieceJointeId.HasValue)
            {
                return null;
            }

            var pieceJointe = Context.Set<PieceJointe>().Find(valeur.PieceJointeId);
            return GetFileName(pieceJointe?.NomDuFichier);
        }

        /// <summary>
        /// Web links and rooted paths are returned unchanged. A relative name is combined with the
        /// documents root, taken from the user setting or, when that is blank, from the application
        /// setting; for example, plan.pdf under root R gives R and plan.pdf joined by the platform
        /// separator. A null root makes Path.Combine throw, and an empty root returns the bare
        /// name.
        /// </summary>
        private string GetFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName)) return string.Empty;

            var textUtil = new TextUtil();

            if (textUtil.IsWebLink(fileName) || System.IO.Path.IsPathRooted(fileName)) return fileName;

            var rootPath = m_configurationUtilisateurService.GetValue<string>(ParametreConfigUtilisateur.Patrimoine_Equipement_DocumentsPath);

            if (string.IsNullOrWhiteSpace(rootPath)) rootPath = m_configurationApplicationService.GetValue<string>(ParametreConfigApplication.CheminRacineDesPiecesJointesAnother);

            return System.IO.Path.Combine(rootPath, fileName);
        }

        /// <summary>
        /// Returns mobile copies of the stored values whose patrimoine id is in the first list and
        /// whose characteristic id is in the second. Because the source is an in-memory List, Join
        /// runs as LINQ to Objects: the whole untracked table is read and matched in memory. A
        /// duplicated id in either list yields the matching rows once per occurrence, and an empty
        /// list yields an empty array.
        /// </summary>
        public EquipementValeurCaracteristiqueMobile[] GetForDalrozoDb(List<int> listPatrimoineIds, List<int> listCaracteristiqueIds)
        {
            Context.Initialize(false);

            var evc = Set<EquipementValeurCaracteristique>().AsNoTracking();

            return listPatrimoineIds

                .Join(evc, paId => paId, eqvcs => eqvcs.PatrimoineId, (paId, eqvcs) => new { paId, eqvcs })
                .Join(listCaracteristiqueIds, a => a.eqvcs.CaracteristiqueId, ctIds => ctIds,(a, ctIds) => new EquipementValeurCaracteristiqueMobile()
                {
                    Id = a.eqvcs.Id,
                    CaracteristiqueId = a.eqvcs.CaracteristiqueId,
                    CaracteristiqueListeId = a.eqvcs.CaracteristiqueListeId,
                    DateReleve = a.eqvcs.DateReleve,
                    PatrimoineId = a.eqvcs.PatrimoineId,
                    TimeStamp = a.eqvcs.TimeStamp,
                    ValeurDate = a.eqvcs.ValeurDate,
                    ValeurNumerique = a.eqvcs.ValeurNumerique,
                    ValeurTexte = a.eqvcs.ValeurTexte,
                    PieceJointeId = a.eqvcs.PieceJointeId
                })
                .ToArray();
        }

        /// <summary>
        /// Flattens values into export rows. Each patrimoine id is left-joined to its SIG code
        /// rows, inner-joined to its values (optionally narrowed to one category or
        /// characteristic), then to active characteristics and active categories, and finally
        /// left-joined to the chosen list item. A patrimoine with no code still yields rows with
        /// Fid 0, one with two codes yields each value twice, and a value whose characteristic or
        /// category is inactive is dropped.
        /// </summary>
        public List<EquipementValeurCaracteristiqueWS> GetForSIG(List<int> listPatrimoineIds, int? caracteristiqueId = null, int? categorieId = null)
        {
            // Collects, as SIG codes, every non-empty text stored under characteristic 107, 203 or
            // 304 for the listed patrimoines, whatever the patrimoine's type; like every join
            // here, it is done in memory because the outer source is a List.
            List<PatrimoineCodeSig> codesSig = listPatrimoineIds.Join(Set<EquipementValeurCaracteristique>().Where(x => (x.CaracteristiqueId == 107 || x.CaracteristiqueId == 203 || x.CaracteristiqueId == 304) && !string.IsNullOrEmpty(x.ValeurTexte)).AsNoTracking(), paId => paId, eqvcs => eqvcs.PatrimoineId, (paId, eqvcs) => new
                PatrimoineCodeSig
            { PatrimoineId = eqvcs.PatrimoineId, CodeSIG = eqvcs.ValeurTexte }).ToList();

            // Fid is the integer after the first dot of the code, else after the first underscore,
            // else 0; a part that does not parse gives 0, so ABC.42 gives 42, X_7 gives 7 and
            // A.B_3 gives 0. Valeur follows the type: text types give the text, numeric types G6
            // in the current culture (1234567 gives 1.23457E+06), and Booleen gives OUI only when
            // the rounded number is 1 (0.5 rounds to 0, so NON). List types give the item label,
            // Date dd/MM/yyyy HH:mm, Heure HH:mm, ListeMultiple comma-joined labels, and other
            // types null.
            return
                   listPatrimoineIds
                   .GroupJoin(codesSig, paId => paId, csig2 => csig2.PatrimoineId, (paId, SIG) => new { paId, SIG })
                   .SelectMany(a => a.SIG.DefaultIfEmpty(), (a, csig) => new { a, csig })
                   .Join(Set<EquipementValeurCaracteristique>().AsNoTracking().Where(x => (categorieId == null || x.Caracteristique.CategorieId == categorieId) && (caracteristiqueId == null || x.CaracteristiqueId == caracteristiqueId)).Include(x => x.EquipementValeurCaracteristiqueListes.Select(l => l.CaracteristiqueListe)), a => a.a.paId, eqvcs => eqvcs.PatrimoineId, (a, eqvcs) => new { a, eqvcs })
                   .Join(Set<Caracteristique>().AsNoTracking().Where(x => x.Actif), a => a.eqvcs.CaracteristiqueId, ct => ct.Id, (a, ct) => new { a, ct })
                   .Join(Set<CategorieCaracteristique>().AsNoTracking().Where(x => x.Actif), a => a.ct.CategorieId, cat => cat.Id, (a, cat) => new { a, cat })
                   .GroupJoin(Set<CaracteristiqueListe>().AsNoTracking(), a => a.a.a.eqvcs.CaracteristiqueListeId, ctListe => new int?(ctListe.Id), (a, ctl) => new { a, ctl })
                   .SelectMany(a => a.ctl.DefaultIfEmpty(), (a, ctListe2) => new EquipementValeurCaracteristiqueWS()
                   {
                       Fid = a.a.a.a.a.csig != null ? a.a.a.a.a.csig.CodeSIG.Contains('.') ? (int.TryParse(a.a.a.a.a.csig.CodeSIG.Substring(a.a.a.a.a.csig.CodeSIG.IndexOf('.') + 1), out int fidPoint) ? fidPoint : 0) :
                               a.a.a.a.a.csig.CodeSIG.Contains('_') ? (int.TryParse(a.a.a.a.a.csig.CodeSIG.Substring(a.a.a.a.a.csig.CodeSIG.IndexOf('_') + 1), out int fidSouligne) ? fidSouligne : 0) : 0 :
                                0,
                       CategorieId = a.a.cat.Id,
                       LibelleCategorie = a.a.cat.Libelle,
                       CaracteristiqueId = a.a.a.a.eqvcs.CaracteristiqueId,
                       LibelleCaracteristique = a.a.a.ct.Libelle,
                       Valeur = (a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Array || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Lien || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Texte || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Memo)
                                ?
                                (!string.IsNullOrEmpty(a.a.a.a.eqvcs.ValeurTexte) ? a.a.a.a.eqvcs.ValeurTexte : (string)null)
                             :
                            (a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Nombre || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Triangle || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Calcule || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Nombre)
                             ?
                            ((a.a.a.a.eqvcs.ValeurNumerique.HasValue) ? a.a.a.a.eqvcs.ValeurNumerique.Value.ToString("G6") : (string)null)
                            :
                            (a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Booleen ? (a.a.a.a.eqvcs.ValeurNumerique.HasValue ? (int.Parse(Convert.ToInt32(Math.Round(Convert.ToDouble(a.a.a.a.eqvcs.ValeurNumerique.Value))).ToString()) == 1 ? "OUI" : "NON") : (string)null)
                            :
                            (a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Liste || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Fichier || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Dessin || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.TexteChoix || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.ListeImage || a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.ListeCouleur)
                             ?
                             ((ctListe2 != null) ? ctListe2.Libelle : (string)null)
                            :
                            (a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Date)
                             ?
                              ((a.a.a.a.eqvcs.ValeurDate.HasValue) ? a.a.a.a.eqvcs.ValeurDate.Value.ToString("dd/MM/yyyy HH:mm") : (string)null)
                              :
                              (a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.Heure)
                              ?
                              (a.a.a.a.eqvcs.ValeurDate.HasValue ? a.a.a.a.eqvcs.ValeurDate.Value.ToString("HH:mm") : (string)null)
                              :
                              (a.a.a.ct.TypeValeurCaracteristique == TypeValeurCaracteristique.ListeMultiple)
                               ?
                               (a.a.a.a.eqvcs.EquipementValeurCaracteristiqueListes != null && a.a.a.a.eqvcs.EquipementValeurCaracteristiqueListes.Any()) ? string.Join(", ", a.a.a.a.eqvcs.EquipementValeurCaracteristiqueListes.Select(x => x.CaracteristiqueListe.Libelle)) : (string)null : (string)null),
                       Unite = a.a.a.ct.Unite != null ? a.a.a.ct.Unite : null
                   }).ToList();
        }
    }
}
