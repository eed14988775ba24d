/*
 * Reads and saves the characteristic values recorded for a patrimoine, loading each with its
 * selected list items and its links to relevé snapshots. Queries can run without tracking; on
 * PostgreSQL the results are loaded into memory before being returned. OnModified runs when a
 * value is added or changed. It turns an add that clashes with an existing
 * patrimoine/characteristic pair into an update, then rebuilds the patrimoine's NumeroPatrimoine3
 * code. It also syncs the enumeration list rows and, for characteristics marked Releve, records a
 * new relevé snapshot. The class also builds attachment paths from configuration and projects
 * values into ElementValeurCaracteristiqueMobile objects.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class ElementValeursCaracteristiquesService : Service<ElementDeclaratifPatrimoineValeurCaracteristique>,
        IElementValeursCaracteristiquesService, ISupportUtilisateursService
    {
        /// <summary>
        /// Read only by the private GetFileName, as the fallback source for the attachment folder.
        /// </summary>
        private IConfigurationApplicationService m_configurationApplicationService;
        /// <summary>
        /// Read first by the private GetFileName for the user-level attachment folder.
        /// </summary>
        private IConfigurationUtilisateurService m_configurationUtilisateurService;

        /// <summary>
        /// Both configuration services are kept only to resolve attachment folders; the users
        /// service is exposed through the settable UtilisateursService property required by
        /// ISupportUtilisateursService.
        /// </summary>
        public ElementValeursCaracteristiquesService(IDbContext dbContext,
            IConfigurationApplicationService configurationApplicationService,
            IConfigurationUtilisateurService configurationUtilisateurService,
            IUtilisateursService utilisateursService)
            : base(dbContext)
        {
            m_configurationApplicationService = configurationApplicationService;
            m_configurationUtilisateurService = configurationUtilisateurService;
            UtilisateursService = utilisateursService;
        }

        public IUtilisateursService UtilisateursService { get; set; }

        #region Implementation of IService<ElementDeclaratifPatrimoineValeurCaracteristique>

        /// <summary>
        /// Loads one value with its list items and relevé links as a detached, untracked graph, or
        /// null when no row has this id; changes made to it are not followed by the context.
        /// </summary>
        public override ElementDeclaratifPatrimoineValeurCaracteristique GetById(int id)
        {
            var queryEval = Queries().Include(evc => evc.ElementDeclaratifValeurCaracteristiqueListes)
                                     .Include(evc => evc.ElementDeclaratifReleveCaracteristiques)
                                     .AsNoTracking();

            return queryEval.FirstOrDefault(evc => evc.Id == id);
        }

        /// <summary>
        /// Same eager loading as GetById but tracked by the context, so the returned entity can be
        /// edited and saved directly.
        /// </summary>
        public ElementDeclaratifPatrimoineValeurCaracteristique GetByIdWithTracking(int id)
        {
            var queryEval = Queries().Include(evc => evc.ElementDeclaratifValeurCaracteristiqueListes)
                                     .Include(evc => evc.ElementDeclaratifReleveCaracteristiques);

            return queryEval.FirstOrDefault(evc => evc.Id == id);
        }

        /// <summary>
        /// Only values whose characteristic is active are returned.
        /// </summary>
        public IQueryable<ElementDeclaratifPatrimoineValeurCaracteristique> GetByPatrimoineId(int patrimoineId)
        {            
            if (Context.IsPostgre())
            {
                // On PostgreSQL the rows are fetched at once and wrapped with AsQueryable. Any
                // filter the caller adds afterwards therefore runs in memory, not in SQL.
                return Set<ElementDeclaratifPatrimoineValeurCaracteristique>()
                                .Where(c => c.Caracteristique.Actif)
                                .Include(evc => evc.ElementDeclaratifValeurCaracteristiqueListes)
                                .Include(evc => evc.ElementDeclaratifReleveCaracteristiques)
                                .AsNoTracking()
                                .Where(evc => evc.PatrimoineId == patrimoineId)
                                .AsNoTracking()
                                .ToList()
                                .AsQueryable();
            }
            else
            {
                // On other providers the query stays deferred, so further composition by the
                // caller is still translated to SQL.
                return Set<ElementDeclaratifPatrimoineValeurCaracteristique>()
                                .Where(c => c.Caracteristique.Actif)
                                .Include(evc => evc.ElementDeclaratifValeurCaracteristiqueListes)
                                .Include(evc => evc.ElementDeclaratifReleveCaracteristiques)
                                .AsNoTracking()
                                .Where(evc => evc.PatrimoineId == patrimoineId).AsNoTracking();
            }
        }

        /// <summary>
        /// Each criterion is optional: a null id skips that filter, so passing both as null returns
        /// every value with its list items and relevé links.
        /// </summary>
        public IQueryable<ElementDeclaratifPatrimoineValeurCaracteristique> GetByCriteres(int? patrimoineId, int? caracteristiqueId)
        {
            var query = Set<ElementDeclaratifPatrimoineValeurCaracteristique>()                
                .Include(evc => evc.ElementDeclaratifValeurCaracteristiqueListes)
                .Include(evc => evc.ElementDeclaratifReleveCaracteristiques)
                .AsNoTracking();

            if (patrimoineId != null)
            {
                query = query.Where(ec => ec.PatrimoineId == patrimoineId);
            }
            if (caracteristiqueId != null)
            {
                query = query.Where(ec => ec.CaracteristiqueId == caracteristiqueId);
            }

            // As in GetByPatrimoineId, PostgreSQL gets a materialised list while other providers
            // get a deferred query.
            if (Context.IsPostgre())
            {
                return query.ToList().AsQueryable();
            }
            else
            {
                return query;
            }
        }

        /// <summary>
        /// Steps run in a fixed order: the clash check may change entityState and Id before the
        /// base handler and the later steps read them.
        /// </summary>
        protected override void OnModified(EntityState entityState, ElementDeclaratifPatrimoineValeurCaracteristique entity)
        {
            // Later steps read Identifiant, TypeValeurCaracteristique and Releve from the
            // characteristic, so it is loaded by CaracteristiqueId when the navigation is missing.
            if (entity.Caracteristique == null)
            {
                entity.Caracteristique = Set<Caracteristique>().FirstOrDefault(c => c.Id == entity.CaracteristiqueId);
            }

            #region RAZ: #17265: Impossible de saisir un élément déclaratifs pour un patrimoine / viabilité / caractéristique déjà saisi puis supprimé.

            // An add for a characteristic and patrimoine that already have a stored value is
            // turned into an update of that row, so the pair keeps a single value.
            if (entityState == EntityState.Added)
            {
                var existingValue = Set<ElementDeclaratifPatrimoineValeurCaracteristique>()
                                        .FirstOrDefault(evc => evc.CaracteristiqueId == entity.CaracteristiqueId && evc.PatrimoineId == entity.PatrimoineId);

                if (existingValue != null)
                {
                    ((DbContext)Context).Entry(entity).State = System.Data.Entity.EntityState.Detached;

                    // The local state switch means base.OnModified and every step below treat this
                    // entity as modified, with the existing row's Id.
                    entityState = EntityState.Modified;
                    entity.Id = existingValue.Id;
                    entity.Caracteristique = existingValue.Caracteristique;
                    if (entity.Patrimoine == null)
                    {
                        entity.Patrimoine = (Dalrozo.Data.Models.Patrimoine.Patrimoine)Set<ElementDeclaratifPatrimoine>().Find(entity.PatrimoineId);
                    }
                    Context.Update(entity);
                }
            }
        
            #endregion

            base.OnModified(entityState, entity);

            #region Codification des numéros de patrimoine

            // Only characteristics that have an Identifiant take part in the patrimoine code.
            if ((entityState == EntityState.Added || entityState == EntityState.Modified)
                && (entity.Caracteristique.Identifiant != null))
            {
                // The patrimoine is taken from the navigation when loaded, otherwise looked up by
                // PatrimoineId.
                ElementDeclaratifPatrimoine patrimoine = null;
                if (entity.PatrimoineElementDeclaratif != null)
                {
                    patrimoine = entity.PatrimoineElementDeclaratif.Patrimoine;
                }
                if (patrimoine == null)
                {
                    patrimoine = Set<ElementDeclaratifPatrimoine>().Find(
                        entity.PatrimoineId);
                }

                // Values are sorted by their characteristic's Identifiant and their ToString
                // results joined with "/". For example, three coded values printing as "A", "12"
                // and "N" give "A/12/N".
                var codes = patrimoine.Caracteristiques.Where(edpvc => edpvc.Caracteristique.Identifiant != null)
                    .OrderBy(edpvc => edpvc.Caracteristique.Identifiant).ToList()
                    .Select(edpvc => edpvc.ToString());

                ((Dalrozo.Data.Models.Patrimoine.Patrimoine)patrimoine).NumeroPatrimoine3 = string.Join("/", codes);
            }

            #endregion

            if (entity.Caracteristique.TypeValeurCaracteristique ==
                TypeValeurCaracteristique.CaracteristiqueEnumeration)
            {
                //Vérification des valeurs de liste qui seront supprimées
                var listsDb = Set<ElementDeclaratifValeurCaracteristiqueListe>()
                    .Where(x => x.ElementDeclaratifValeurCaracteristiqueId == entity.Id).ToList();
                // A stored list row is deleted when its CaracteristiqueListeId is absent from the
                // entity's list. If the entity's list is null, nothing is deleted. For example,
                // stored ids 3 and 5 with entity ids 5 and 7 delete 3.
                var listsToDelete = new List<ElementDeclaratifValeurCaracteristiqueListe>();
                foreach (var vcl in listsDb)
                {
                    if (entity.ElementDeclaratifValeurCaracteristiqueListes != null &&
                        entity.ElementDeclaratifValeurCaracteristiqueListes.FirstOrDefault(x =>
                                x.CaracteristiqueListeId == vcl.CaracteristiqueListeId) == null)
                    {
                        listsToDelete.Add(vcl);
                    }
                }

                foreach (var vcl in listsToDelete)
                {
                    Set<ElementDeclaratifValeurCaracteristiqueListe>().Remove(vcl);
                    // Deleted rows are also dropped from the local list, so the check below
                    // compares against what remains.
                    listsDb.Remove(vcl);
                }

                //Vérification de l'existence des valeurs de liste
                if (entity.ElementDeclaratifValeurCaracteristiqueListes != null)
                {
                    // Entity list items not already among the remaining stored rows are appended
                    // to the local list; in the example above, id 7 is appended.
                    foreach (var vcl in entity.ElementDeclaratifValeurCaracteristiqueListes)
                    {
                        if (listsDb.FirstOrDefault(x => x.ElementDeclaratifValeurCaracteristiqueId == entity.Id &&
                                                        x.CaracteristiqueListeId == vcl.CaracteristiqueListeId) == null)
                        {
                            listsDb.Add(vcl);
                        }
                    }
                }
            }

            // For characteristics flagged Releve, every save records a new snapshot of the current
            // values.
            if (entity.Caracteristique.Releve)
            {
                var releves = Set<ValeurCaracteristiqueReleve>().ToList();

                var releve = new ValeurCaracteristiqueReleve
                {
                    CaracteristiqueListeId = entity.CaracteristiqueListeId,
                    ValeurNumerique = entity.ValeurNumerique,
                    ValeurTexte = entity.ValeurTexte,
                    ValeurDate = entity.ValeurDate
                };

                // The snapshot date is the entity's DateReleve when set, otherwise the current
                // time from GetCurrentDateTime.
                if (entity.DateReleve != null)
                {
                    releve.DateReleve = entity.DateReleve;
                }
                else
                {
                    releve.DateReleve = GetCurrentDateTime();
                }

                releve.PatrimoineElementDeclaratifId = entity.PatrimoineElementDeclaratifId;

                releves.Add(releve);

                //Relevé des listes
                if (entity.Caracteristique.TypeValeurCaracteristique == TypeValeurCaracteristique.CaracteristiqueEnumeration
                    && entity.ElementDeclaratifValeurCaracteristiqueListes != null)
                {
                    // For enumerations, each selected list item gets its own list relevé row,
                    // linked both to the snapshot and to the snapshot's
                    // ValeurCaracteristiqueListeReleves collection, which is created on first use.
                    var valeursListe = Set<ValeurCaracteristiqueListeReleve>().ToList();

                    foreach (var vcl in entity.ElementDeclaratifValeurCaracteristiqueListes)
                    {
                        var vclr = new ValeurCaracteristiqueListeReleve()
                        {
                            ReleveId = releve.Id,
                            Releve = releve,
                            CaracteristiqueListeId = vcl.CaracteristiqueListeId
                        };

                        valeursListe.Add(vclr);

                        if (releve.ValeurCaracteristiqueListeReleves == null)
                        {
                            releve.ValeurCaracteristiqueListeReleves =
                                new List<ValeurCaracteristiqueListeReleve>();
                        }
                        releve.ValeurCaracteristiqueListeReleves.Add(vclr);
                    }
                }

                var relevesCarac = Set<ElementDeclaratifReleveCaracteristique>().ToList();

                // On an update, the entity's relevé links are replaced by the ones already stored
                // for its Id before the new link is appended.
                if (entityState == EntityState.Modified)
                {
                    //Désactiver les anciens relevés
                    var anciensReleves = relevesCarac.Where(x => x.ElementValeurCaracteristiqueId == entity.Id).ToList();
                    foreach (var ar in anciensReleves)
                    {
                        ((DbContext)Context).Entry(ar).State = System.Data.Entity.EntityState.Unchanged;
                        Context.Update(ar);
                    }
                    entity.ElementDeclaratifReleveCaracteristiques = anciensReleves;
                }

                // The new link ties this value to the snapshot through both keys and navigations
                // and is added to the entity's collection.
                var releveCarac = new ElementDeclaratifReleveCaracteristique
                {
                    ElementValeurCaracteristiqueId = entity.Id,
                    ElementDeclaratifPatrimoineValeurCaracteristique = entity,
                    ValeurCaracteristiqueReleveId = releve.Id,
                    ValeurCaracteristiqueReleve = releve
                };
                relevesCarac.Add(releveCarac);
                entity.ElementDeclaratifReleveCaracteristiques.Add(releveCarac);
            }
        }

        /// <summary>
        /// Retourne le chemin d'accès à la pièce jointe associée à la valeur caractéristique
        /// </summary>
        public string GetFileName(int id) {
            // Returns null when the value does not exist or has no attachment.
            var entity = Context.Set<ElementDeclaratifPatrimoineValeurCaracteristique>().Find(id);

            if (entity == null || !entity.PieceJointeId.HasValue)
            {
                return null;
            }

            var pieceJointe = Context.Set<PieceJointe>().Find(entity.PieceJointeId);

            // A missing attachment record gives a null name, which the overload turns into an
            // empty string.
            return GetFileName(pieceJointe?.NomDuFichier);
        }

        /// <summary>
        /// Web links and rooted paths are returned unchanged. Relative names are joined to the
        /// user-configured attachment folder, or to the application-level folder when the user
        /// setting is blank. For example, "plan.pdf" with the folder "\\srv\pj" gives
        /// "\\srv\pj\plan.pdf".
        /// </summary>
        private string GetFileName(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
            {
                return string.Empty;
            }

            TextUtil textUtil = new TextUtil();

            if (textUtil.IsWebLink(fileName) || System.IO.Path.IsPathRooted(fileName))
            {
                return fileName;
            }

            var path = m_configurationUtilisateurService.GetValue<string>(
                ParametreConfigUtilisateur.DossierPiecesJointesAvecStockageNasOuCheminUncServeurEtDosier);

            if (String.IsNullOrWhiteSpace(path))
            {
                path = m_configurationApplicationService.GetValue<string>(
                                        ParametreConfigApplication.dossier_pieces_jointes_plans);
            }

            return System.IO.Path.Combine(path, fileName);
        }

        #endregion

        /// <summary>
        /// Because listePat is an in-memory list, this Join runs in memory and enumerates the whole
        /// untracked value set. Each value is copied to a mobile object once for every patrimoine
        /// in the list whose Id matches its PatrimoineId. Duplicate patrimoine ids therefore
        /// duplicate rows, and values of unlisted patrimoines are left out.
        /// </summary>
        public List<ElementValeurCaracteristiqueMobile> GetForDalrozoDb(List<PatrimoineDalrozoDb> listePat)
        {
            this.Context.Initialize(false);

            return listePat.Join(
                this.Set<ElementDeclaratifPatrimoineValeurCaracteristique>().AsNoTracking(),
                pa => pa.Id,
                elvcs => elvcs.PatrimoineId,
                (pa, elvcs) => new ElementValeurCaracteristiqueMobile()
                {
                    Id = elvcs.Id,
                    CaracteristiqueId = elvcs.CaracteristiqueId,
                    CaracteristiqueListeId = elvcs.CaracteristiqueListeId,
                    DateReleve = elvcs.DateReleve,
                    PatrimoineId = elvcs.PatrimoineId,
                    TimeStamp = elvcs.TimeStamp,
                    ValeurDate = elvcs.ValeurDate,
                    ValeurNumerique = elvcs.ValeurNumerique,
                    ValeurTexte = elvcs.ValeurTexte,
                    PieceJointeId = elvcs.PieceJointeId
                }
            ).ToList();
        }
    }
}
