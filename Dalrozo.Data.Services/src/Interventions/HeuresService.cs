/*
 * Keeps the hour and amount totals on a parent bon in step with its hour entries. On add, it finds
 * the parent (bon de travaux, ordre de réparation or tâche) and its BonsFacturation row, may force
 * Facturable to true, then pushes the full amounts. On update it pushes the difference from the
 * stored row, and on delete it pushes the negated amounts. Subclasses choose the bon-service
 * method through the abstract AddHeure, and validation rejects entries whose parent is in
 * EnCoursCloture.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.ParcAuto;
using System;
using System.Collections.Generic;
using System.Linq;
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.ParcAuto;

namespace Dalrozo.Data.Services.Interventions
{
    public abstract class HeuresService<TEntity> : Service<TEntity>, IHeureService<TEntity>, ISupportUtilisateursService
        where TEntity : HeureEntity
    {
        protected abstract void AddHeure( IBonHeuresService bonService, BonHeureEntity bon, decimal montant, bool facturable, decimal nbHeures );

        public HeuresService(
            IDbContext dbContext,
            IConfigurationApplicationService configApplicationService,
            IBonsDeTravauxService bonsDeTravauxService,
            IOrdresDeReparationService ordresDeReparationService,
            ITachesService tachesService,
            IUtilisateursService utilisateursService
            )
            : base( dbContext )
        {
            ConfigApplicationService = configApplicationService;
            BonsDeTravauxService = bonsDeTravauxService;
            OrdresDeReparationService = ordresDeReparationService;
            TachesService = tachesService;
            UtilisateursService = utilisateursService;
        }

        protected IConfigurationApplicationService ConfigApplicationService { get; private set; }
        private IBonsDeTravauxService BonsDeTravauxService { get; set; }
        private IOrdresDeReparationService OrdresDeReparationService { get; set; }
        private ITachesService TachesService { get; set; }

        public IUtilisateursService UtilisateursService { get; private set; }

        /// <summary>
        /// The parent is found by id in the fixed order bon de travaux, then ordre de réparation,
        /// then tâche. The method returns null when none of the three ids is set.
        /// </summary>
        private BonHeureEntity GetBonParent( TEntity entity )
        {
            if (entity.BonDeTravauxId != null)
            {
                return Context.Set<BonDeTravaux>().Find(entity.BonDeTravauxId.Value);
            }
            else if (entity.OrdreDeReparationId != null)
            {
                return Context.Set<OrdreDeReparation>().Find(entity.OrdreDeReparationId.Value);
            }
            else if (entity.TacheId != null)
            {
                return Context.Set<Tache>().Find(entity.TacheId.Value);
            }
            return null;
        }

        /// <summary>
        /// The service is chosen in the same order as GetBonParent, so the service and the bon
        /// always match. An entry with no parent id makes this throw.
        /// </summary>
        private IBonHeuresService GetBonParentService( TEntity entity )
        {
            if (entity.BonDeTravauxId != null)
            {
                return BonsDeTravauxService;
            }
            else if (entity.OrdreDeReparationId != null)
            {
                return OrdresDeReparationService;
            }
            else if (entity.TacheId != null)
            {
                return TachesService;
            }
            throw new NotImplementedException();
        }

        public override void OnAdded( TEntity entity )
        {
            base.OnAdded(entity);

            var bonParent = GetBonParent(entity);
            BonsFacturation bon = null;

            if (bonParent is BonDeTravaux)
            {
                // Single throws when zero or several BonsFacturation rows match, so each parent is
                // expected to have exactly one. As a result, bon stays null only when no parent
                // was found.
                bon = Set<BonsFacturation>().Where(x => x.InterventionId == ((BonDeTravaux)bonParent).InterventionId).Select(bf => bf).Single();
            }
            else if (bonParent is Tache)
            {
                bon = Set<BonsFacturation>().Where(x => x.TacheId == ((Tache)bonParent).Id).Select(bf => bf).Single();
            }
            else if (bonParent is OrdreDeReparation)
            {
                bon = Set<BonsFacturation>().Where(x => x.OrdreDeReparationId == ((OrdreDeReparation)bonParent).Id).Select(bf => bf).Single();
            }

            // Evolution de la gestion des bons de main d'oeuvre (forcer les proprietes "Facturable" en fonction des bons) 
            if (bon != null)
            {
                // Facturable is only ever forced to true here and never to false; agent hours
                // follow FactMO and vehicle hours follow FactHV.
                if (entity is HeureAgent && bon.FactMO)
                {
                    entity.Facturable = true;
                }
                else if (entity is HeureVehicule && bon.FactHV)
                {
                    entity.Facturable = true;
                }
            }

            AddHeure(entity, entity.MontantTotal, entity.NbHeures);
        }

        public virtual TEntity GetByIdAsNoTracking( int id )
        {
            return Set<TEntity>().AsNoTracking().FirstOrDefault(e => e.Id == id);
        }

        public override void OnUpdated( TEntity entity )
        {
            base.OnUpdated(entity);

            try
            {
                // The stored copy still holds the values from before this edit. For example, a
                // stored MontantTotal of 100 edited to 140 pushes +40.
                TEntity item = GetByIdAsNoTracking(entity.Id);
                if (item != null)
                {
                    AddHeure(entity,
                                entity.MontantTotal - item.MontantTotal,
                                entity.NbHeures - item.NbHeures);
                }
            }
            catch (Exception e)
            {
                throw e;
            }
        }

        /// <summary>
        /// The entry's current totals are removed from the parent with their signs reversed, before
        /// the base deletion runs.
        /// </summary>
        public override void OnDeleted( TEntity entity )
        {
            AddHeure(entity, -entity.MontantTotal, -entity.NbHeures);
            base.OnDeleted(entity);
        }

        private void AddHeure( TEntity entity, decimal montant, decimal nbHeures )
        {
            // The current Facturable flag is passed along with the delta, so on update the whole
            // difference goes under the entry's present flag.
            AddHeure(GetBonParentService(entity), GetBonParent(entity), montant, entity.Facturable, nbHeures);
        }

        public override void Validate(TEntity entity, EntityState state, ICollection<ValidationResult> validationResults)
        {
            base.Validate(entity, state, validationResults);

            var bonParent = GetBonParent(entity);
            if (bonParent != null)
            {
                // A parent whose closing is in progress blocks the save. The message includes the
                // bon's Numero.
                if (bonParent.EtatTravaux == EtatTravaux.EnCoursCloture)
                {
                    validationResults.Add(new ValidationResult(string.Format(Strings.ImpossibleDInsererHASurBonCloture, bonParent.Numero)));
                }
            }
        }
    }
}
