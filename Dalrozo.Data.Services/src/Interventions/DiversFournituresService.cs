using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.ParcAuto;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.DataAnnotations;
using System.Linq;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Keeps the parent work order, repair order or task totals in step with its miscellaneous
    /// supplies: each add, update or delete pushes a signed amount to the parent's service.
    /// </summary>
    public class DiversFournituresService : Service<DiversFourniture>, IDiversFournituresService
    {
        /// <summary>
        /// Initialisation d'une nouvelle instance la classe <see cref="DiversFournituresService" />.
        /// </summary>
        /// <param name="dbContext">Le contexte de données.</param>
        public DiversFournituresService(IDbContext dbContext, IConfigurationApplicationService configApplicationService,
            IBonsDeTravauxService bonsDeTravauxService, IOrdresDeReparationService ordresDeReparationService, ITachesService tachesService)
            : base(dbContext)
        {
            ConfigApplicationService = configApplicationService;
            BonsDeTravauxService = bonsDeTravauxService;
            OrdresDeReparationService = ordresDeReparationService;
            TachesService = tachesService;
        }

        protected IConfigurationApplicationService ConfigApplicationService { get; private set; }
        private IBonsDeTravauxService BonsDeTravauxService { get; set; }
        private IOrdresDeReparationService OrdresDeReparationService { get; set; }
        private ITachesService TachesService { get; set; }

        /// <summary>
        /// Retourne le bon parent.
        /// </summary>
        /// <param name="entity">Divers fourniture.</param>
        /// <returns>Le bon parent.</returns>
        private BonHeureEntity GetBonParent(DiversFourniture entity)
        {
            // The checks run in a fixed order, so a supply carrying several parent ids is attached
            // to the work order first, then the repair order, then the task. GetBonParentService
            // must keep the same order.
            if (entity.BonDeTravauxId.HasValue)
                return Context.Set<BonDeTravaux>().Find(entity.BonDeTravauxId.Value);
            if (entity.OrdreDeReparationId.HasValue)
                return Context.Set<OrdreDeReparation>().Find(entity.OrdreDeReparationId.Value);
            if (entity.TacheId.HasValue)
                return Context.Set<Tache>().Find(entity.TacheId.Value);
            return null;
        }

        /// <summary>
        /// Retourne le service du bon parent.
        /// </summary>
        /// <param name="entity">Divers fourniture.</param>
        /// <returns>Le service du bon parent</returns>
        private IBonHeuresService GetBonParentService(DiversFourniture entity)
        {
            // Must test the ids in the same order as GetBonParent, or the amount would be passed
            // to a service that does not own the parent entity.
            if (entity.BonDeTravauxId.HasValue)
                return BonsDeTravauxService;
            if (entity.OrdreDeReparationId.HasValue)
                return OrdresDeReparationService;
            if (entity.TacheId.HasValue)
                return TachesService;

            // A supply with no parent id reaches this line, so add, update and delete all throw
            // for it instead of silently skipping the total.
            throw new NotImplementedException();
        }

        /// <summary>
        /// Méthode appelée après l'insertion d'une entité dans le jeu d'entités.
        /// </summary>
        /// <param name="entity">Divers Fourniture.</param>
        public override void OnAdded(DiversFourniture entity)
        {
            base.OnAdded(entity);
            var bonParent = GetBonParent(entity);
            BonsFacturation bonFacturation = null;

            // On récupère la facturation des différents éléments
            if (bonParent is BonDeTravaux)
                bonFacturation = Set<BonsFacturation>().Where(x => x.InterventionId == ((BonDeTravaux)bonParent).InterventionId).Select(bf => bf).Single();
            else if (bonParent is Tache)
                bonFacturation = Set<BonsFacturation>().Where(x => x.TacheId == ((Tache)bonParent).Id).Select(bf => bf).Single();
            else if (bonParent is OrdreDeReparation)
                bonFacturation = Set<BonsFacturation>().Where(x => x.OrdreDeReparationId == ((OrdreDeReparation)bonParent).Id).Select(bf => bf).Single();

            // Si les divers fournitures sont facturables, alors on les passe en facturable
            if (bonFacturation != null && bonFacturation.FactDF)
                entity.Facturable = true;

            // On insert the whole amount is added. Facturable is set just above so that the
            // parent's billable share already sees the final flag.
            AddDiversFourniture(entity, entity.MontantTotal);
        }

        /// <summary>
        /// Récupérer un divers fourniture.
        /// </summary>
        /// <param name="id">Identifiant du divers fourniture.</param>
        /// <returns>Un divers fourniture.</returns>
        public DiversFourniture GetByIdAsNoTracking(int id)
        {
            return Set().AsNoTracking().FirstOrDefault(e => e.Id == id);
        }

        /// <summary>
        /// Méthode appelée après la mise à jour d'une entité dans le jeu d'entités.
        /// </summary>
        /// <param name="entity">Divers Fourniture.</param>
        public override void OnUpdated(DiversFourniture entity)
        {
            base.OnUpdated(entity);
            try
            {
                // Récupérer le divers fourniture (Non modifié)
                var dfNoModified = GetByIdAsNoTracking(entity.Id);
                if (dfNoModified != null && dfNoModified.Facturable != entity.Facturable)
                {
                    AddDiversFourniture(GetBonParentService(entity), GetBonParent(entity), 0 - dfNoModified.MontantTotal, dfNoModified.Facturable);
                    AddDiversFourniture(entity, entity.MontantTotal);
                }
                else if (dfNoModified != null)
                {
                    AddDiversFourniture(entity, entity.MontantTotal - dfNoModified.MontantTotal);
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        /// <summary>
        /// Méthode appelée après la suppression d'une entité dans le jeu d'entités.
        /// </summary>
        /// <param name="entity">Divers Fourniture.</param>
        public override void OnDeleted(DiversFourniture entity)
        {
            // Passes the negative amount before the base delete runs, while the parent ids are
            // still readable. For example, 50 becomes -50.
            AddDiversFourniture(entity, (0 - entity.MontantTotal));
            base.OnDeleted(entity);
        }

        /// <summary>
        /// Ajout des divers fournitures au parent.
        /// </summary>
        /// <param name="entity">Divers fournitures.</param>
        /// <param name="montant">Montant de la divers fourniture.</param>
        private void AddDiversFourniture(DiversFourniture entity, decimal montant)
        {
            // The facturable flag is the supply's current value; OnUpdated handles a change of
            // the flag by removing the old amount under the old flag first.
            AddDiversFourniture(GetBonParentService(entity), GetBonParent(entity), montant, entity.Facturable);
        }

        /// <summary>
        /// Ajout des divers fournitures au parent.
        /// </summary>
        /// <param name="bonService">Parametre qui correspond au service du bon parent.</param>
        /// <param name="bon">Bon parent.</param>
        /// <param name="montant">Montant de la divers fourniture.</param>
        /// <param name="facturable">Boolean si la divers fourniture est facturable</param>
        private void AddDiversFourniture(IBonHeuresService bonService, BonHeureEntity bon, decimal montant, bool facturable)
        {
            bonService.AddDiversFourniture(bon, montant, facturable);
        }

        /// <summary>
        /// Validation des propriétés.
        /// </summary>
        /// <param name="entity">Divers fourniture.</param>
        /// <param name="validationResults">Collection pour définir les erreurs de validation.</param>
        /// <param name="state">Etat des données.</param>
        public override void Validate(DiversFourniture entity, EntityState state, ICollection<ValidationResult> validationResults)
        {
            base.Validate(entity, state, validationResults);
            var bon = GetBonParent(entity);

            // On met une erreur si le bon parent a un status cloturé
            if (bon != null && bon.EtatTravaux == EtatTravaux.TerminéCloturé)
            {
                validationResults.Add(new ValidationResult(string.Format(Strings.ImpossibleDInsererDFSurBonCloture, bon.Numero)));
            }
        }

        /// <summary>
        /// Lecture des divers fourniture par rapport à leurs ids.
        /// </summary>
        /// <param name="bonDeTravauxIds">Collection d'identifiants des bons de travaux.</param>
        /// <returns>Collection de divers fourniture.</returns>
        private List<DiversFourniture> GetByBonDeTravauxIdsAsNoTracking(List<int> bonDeTravauxIds)
        {
            // The filter on the non-null id runs in the database, but the join with the id list
            // runs in memory, after every supply attached to some work order has been loaded.
            return Queries().Where(x => x.BonDeTravauxId != null).AsNoTracking().ToList()
                .Join(
                    bonDeTravauxIds,
                    dv => dv.BonDeTravauxId,
                    btIds => btIds,
                    (dv, btIds) => dv)
                .ToList();
        }

        /// <summary>
        /// Lecture des divers fourniture par rapport à leurs ids.
        /// </summary>
        /// <param name="ordreDeReparationIds">Collection d'identifiants des ordres de réparations.</param>
        /// <returns>Collection de divers fourniture.</returns>
        private List<DiversFourniture> GetByOrdreDeReparationIdsAsNoTracking(List<int> ordreDeReparationIds)
        {
            return Queries().Where(x => x.OrdreDeReparationId != null).AsNoTracking().ToList()
                .Join(
                    ordreDeReparationIds,
                    dv => dv.OrdreDeReparationId,
                    orIds => orIds,
                    (dv, orIds) => dv)
                .ToList();
        }

        /// <summary>
        /// Lecture des divers fourniture par rapport à leurs ids.
        /// </summary>
        /// <param name="tacheIds">Collection d'identifiants des tâches.</param>
        /// <returns>Collection de divers fourniture.</returns>
        private List<DiversFourniture> GetByTacheIdsAsNoTracking(List<int> tacheIds)
        {
            return Queries().Where(x => x.TacheId != null).AsNoTracking().ToList()
                .Join(
                    tacheIds,
                    dv => dv.TacheId,
                    tIds => tIds,
                    (dv, tIds) => dv)
                .ToList();
        }

        /// <summary>
        /// Lecture des divers fourniture par rapport à leurs ids.
        /// </summary>
        /// <param name="bonDeTravauxIds">Collection d'identifiants des bons de travaux.</param>
        /// <param name="ordreDeReparationIds">Collection d'identifiants des ordres de réparations.</param>
        /// <param name="tacheIds">Collection d'identifiants des tâches.</param>
        /// <returns>Collection de divers fourniture.</returns>
        public List<DiversFourniture> GetDiversFournitureForSynchroDalrozoMobile(List<int> bonDeTravauxIds, List<int> ordreDeReparationIds, List<int> tacheIds)
        {
            //Pas de proxies dans la requete en entrée impossible de le sérialiser
            Context.Initialize(false);
            // Union removes duplicates by reference. The three lists hold separate untracked
            // instances, so a supply found in two lists can still appear twice.
            var dvCollection = GetByBonDeTravauxIdsAsNoTracking(bonDeTravauxIds).Union(GetByOrdreDeReparationIdsAsNoTracking(ordreDeReparationIds)).Union(GetByTacheIdsAsNoTracking(tacheIds)).ToList();
            // The context goes back to proxy mode only when no exception is thrown above.
            Context.Initialize(true);

            return dvCollection;
        }
    }
}
