/*
 * Records agent hours, vehicle hours and miscellaneous supplies on an hours-based work order, then
 * recomputes the order's work state. Each Add method raises the entity's running totals. When the
 * amount is billable, it passes the amount to AddOnCreditEngage using the filter the derived class
 * builds in GetBonsFacturationWhere. It ends with TryToUpdateState, which calls the
 * OnEtatTravauxUpdated hook only when the state really changes.
 */
using System;
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    public abstract class BonHeuresService<TEntity> : BonFacturableService<TEntity>, IBonHeuresService
        where TEntity : BonHeureEntity
    {
        public abstract ParametreConfigApplication FacturationMainOeuvreValeurDefautParametre { get; }
        public abstract ParametreConfigApplication FacturationBSDefautParametre { get; }
        public abstract ParametreConfigApplication FacturationDFDefautParametre { get; }
        public abstract ParametreConfigApplication FacturationVehiculeValeurDefautParametre { get; }
        public abstract ParametreConfigApplication FacturationLivraisonARValeurDefautParametre { get; }
        public abstract ParametreConfigApplication FacturationLivraisonPEValeurDefautParametre { get; }
        public abstract ParametreConfigApplication FacturationPretValeurDefautParametre { get; }

        /// <summary>
        /// Derived services build the filter that selects the billing record for a given order, and
        /// it must match exactly one row.
        /// </summary>
        protected abstract Expression<Func<BonsFacturation, bool>> GetBonsFacturationWhere(TEntity entity);

        public BonHeuresService(IDbContext dbContext) : base(dbContext) { }

        public virtual void AddHeureAgent(BonHeureEntity entity , decimal amount, bool facturable, decimal nbHeures)
        {
            entity.MontantMainDOeuvre += amount;
            entity.NombreDHeures += nbHeures;
            if (facturable)
            {
                // The cast to TEntity throws InvalidCastException if the BonHeureEntity passed in
                // is of a different subtype.
                this.AddOnCreditEngage(this.GetBonsFacturationWhere((TEntity)entity), amount);
            }
            this.TryToUpdateState((TEntity)entity);
        }

        public virtual void AddHeureVehicule(BonHeureEntity entity, decimal amount, bool facturable)
        {
            entity.MontantHeuresVehicule += amount;
            if (facturable)
            {
                this.AddOnCreditEngage(this.GetBonsFacturationWhere((TEntity)entity), amount);
            }
            this.TryToUpdateState((TEntity)entity);
        }

        public virtual void AddDiversFourniture(BonHeureEntity entity, decimal amount, bool facturable)
        {
            entity.MontantFournitures += amount;
            if (facturable)
            {
                this.AddOnCreditEngage(this.GetBonsFacturationWhere((TEntity)entity), amount);
            }
            this.TryToUpdateState((TEntity)entity);
        }

        /// <summary>
        /// The state comes from the detail collections, not from the Montant totals the Add methods
        /// raise. For example, an order whose only agent line has 2 hours becomes EnCours, and one
        /// whose lines are all zero goes back to EnPreparation.
        /// </summary>
        private void TryToUpdateState(TEntity entity)
        {
            // Closed or invoiced orders keep their state whatever their lines contain.
            if (entity.EtatTravaux == EtatTravaux.Cloture || entity.EtatTravaux == EtatTravaux.Facture)
            {
                return;
            }

            // An agent line counts if either its hours or its expenses are non-zero, while a
            // vehicle line counts only on hours; HeuresAgent and HeuresVehicule must be non-null
            // here.
            var hasHeureAgent      = entity.HeuresAgent.Any(i => i.NbHeures != 0 || i.NbFrais != 0);
            var hasHeureVehicule   = entity.HeuresVehicule.Any(i => i.NbHeures != 0);
            var hasFourniture      = entity.DiversFournitures != null && entity.DiversFournitures.Any();

            var newState = (!hasHeureAgent && !hasHeureVehicule && !hasFourniture)
                ? EtatTravaux.EnPreparation
                : EtatTravaux.EnCours;

            if (entity.EtatTravaux != newState)
            {
                entity.EtatTravaux = newState;
                this.OnEtatTravauxUpdated(entity);
            }
        }

        protected virtual void OnEtatTravauxUpdated(TEntity entity) { }
    }
}
