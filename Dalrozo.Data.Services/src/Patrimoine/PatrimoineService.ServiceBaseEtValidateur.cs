/*
 * Provides data-access services for patrimoine entities and a validator for them. Queries filters
 * patrimoines by a timestamp through a built expression tree. On a PostgreSQL context it loads the
 * rows into memory. OnAdded fills in the entry date, the assignment start date, the level and the
 * equipment parent of a newly added patrimoine, walking up the parent chain for the last one. A
 * separate service loads declarative readings with their related values. The validator copies the
 * full code onto the first assignment when an entity is modified.
 */
namespace Dalrozo.Data.Services.Patrimoine
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.DataAnnotations;
    using System.Linq;
    using System.Linq.Expressions;
    using Dalrozo.Data.Models;
    using Dalrozo.Data.Models.Patrimoine;
    using Dalrozo.Data.Models.References;
    using Dalrozo.Data.Models.Ressources;

    public partial class PatrimoineService : Service<Dalrozo.Data.Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
    }

    /// <summary>
    /// Service pour Patrimoine.
    /// </summary>
    /// <typeparam name="TPatrimoine">The type of the Patrimoine.</typeparam>
    public abstract class PatrimoineServiceBase<TPatrimoine> : Service<TPatrimoine>, IPatrimoineServiceBase<TPatrimoine>
        where TPatrimoine : Models.Patrimoine.Patrimoine
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PatrimoineServiceBase{TPatrimoine}" /> class.
        /// </summary>
        /// <param name="dbContext">The database context.</param>
        public PatrimoineServiceBase(IDbContext dbContext) : base(dbContext)
        {
        }

        /// <summary>
        /// On PostgreSQL the query runs at once and the list is wrapped with AsQueryable, so any
        /// later operators run in memory rather than in the database. Other contexts defer to the
        /// base implementation.
        /// </summary>
        public override IQueryable<TPatrimoine> Queries(DateTime? upsizeTs)
        {
            if (this.Context.IsPostgre())
            {
                System.Data.Entity.IDbSet<TPatrimoine> patrimoines = this.Set<TPatrimoine>();

                // Si le paramètre n'est pas vide
                if (upsizeTs.HasValue)
                {
                    Type type = typeof(TPatrimoine);
                    ParameterExpression parameter = Expression.Parameter((type));
                    // The predicate body comes from GetExpression, called with an empty type list,
                    // null, the entity type, the lambda parameter and the timestamp as a constant.
                    // It is wrapped in a lambda over that same parameter so Where can accept it.
                    Expression<Func<TPatrimoine, bool>> expression = Expression.Lambda<Func<TPatrimoine, bool>>(this.GetExpression(new List<Type>(), null, (type), parameter, Expression.Constant(upsizeTs.Value)), parameter);
                    return patrimoines.Where(expression).ToList().AsQueryable();
                }

                // Without a timestamp, every row of the set is loaded.
                return patrimoines.ToList().AsQueryable();
            }

            return base.Queries(upsizeTs);
        }

        /// <summary>
        /// Called when [added].
        /// </summary>
        /// <param name="entity">The entity.</param>
        public override void OnAdded(TPatrimoine entity)
        {
            base.OnAdded(entity);

            PatrimoineAffectation affectationCourante = entity.AffectationCourante;
            // Without a current assignment, only the base processing applies and no dates, level
            // or parent are set.
            if (affectationCourante == null)
            {
                // Si c'est le patrimoine principal.
                return;
            }

            // Date d'entrée
            if (entity.DateEntree == DateTime.MinValue)
            {
                // A DateTime.MinValue field counts as unset. The entry date is defaulted first so
                // that an unset start date then inherits the defaulted value rather than MinValue.
                entity.DateEntree = this.GetCurrentDateTime();
            }

            // Date de début d'affectation de l'entité courante.
            if (affectationCourante.DateDebut == DateTime.MinValue)
            {
                affectationCourante.DateDebut = entity.DateEntree;
            }

            // Récupération du patrimoine parent.
            Models.Patrimoine.Patrimoine patrimoinePere = this.Set<Models.Patrimoine.Patrimoine>().FirstOrDefault(pa => pa.Id == affectationCourante.PatrimoinePereId);
            // When no patrimoine matches the parent id, the entity becomes level 1 and no
            // equipment parent is assigned.
            if (patrimoinePere == null)
            {
                // Si c'est le premier élément du patrimoine.
                affectationCourante.Niveau = 1;
                return;
            }

            // The level is one deeper than the parent's, so a parent at level 2 gives 3.
            affectationCourante.Niveau = patrimoinePere.Niveau + 1;

            this.OnAdded(entity, affectationCourante, patrimoinePere);
        }

        protected virtual void OnAdded(TPatrimoine entity, PatrimoineAffectation affectation, Models.Patrimoine.Patrimoine patrimoinePere)
        {
            // Climbs through each current assignment's EquipementParent until one has none. For a
            // parent C whose parent is B, whose parent is A, with A having no parent, the loop
            // ends on A and A's id is stored. A parent with no current assignment is used as is.
            while (patrimoinePere.AffectationCourante?.EquipementParent != null)
            {
                patrimoinePere = patrimoinePere.AffectationCourante.EquipementParent;
            }

            affectation.EquipementParentId = patrimoinePere.Id;
        }
    }
    public class ElementDeclaratifReleveCaracteristiqueService : ServiceBaseClass<ElementDeclaratifReleveCaracteristique>
    {
        public ElementDeclaratifReleveCaracteristiqueService(IDbContext dbContext) : base(dbContext)
        {
        }

        public IQueryable<ElementDeclaratifReleveCaracteristique> GetByElementDeclaratifValeurCaracteristiqueId(int elementValeurCaracteristiqueId)
        {
            // The same PostgreSQL pattern applies here: the filtered readings, their value and its
            // list values are loaded eagerly and then materialized in memory.
            if (Context.IsPostgre())
            {
                IQueryable<ElementDeclaratifReleveCaracteristique> reponse = Set<ElementDeclaratifReleveCaracteristique>().Where(x => x.ElementValeurCaracteristiqueId == elementValeurCaracteristiqueId)
                    .Include(x => x.ValeurCaracteristiqueReleve)
                    .Include(x => x.ValeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves)
                    .ToList()
                    .AsQueryable();

                return reponse;
            }
            return Set<ElementDeclaratifReleveCaracteristique>().Where(x => x.ElementValeurCaracteristiqueId == elementValeurCaracteristiqueId)
                    .Include(x => x.ValeurCaracteristiqueReleve)
                    .Include(x => x.ValeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves);
        }
    }

    /// <summary>
    /// Validation patrimoines
    /// </summary>
    public class PatrimoineValidator : IValidator<Dalrozo.Data.Models.Patrimoine.Patrimoine>
    {
        /// <summary>
        /// Validates the specified entity and optionally initializes the specified collection of <paramref name="validationResults" />.
        /// </summary>
        /// <param name="pat">The Equipement to validate.</param>
        /// <param name="state">The state of the entity.</param>
        /// <param name="validationResults">Optional <see cref="System.Collections.Generic.ICollection&lt;ValidationResult&gt;" /> to store validation results.</param>
        public void Validate(Dalrozo.Data.Models.Patrimoine.Patrimoine pat, EntityState state, ICollection<ValidationResult> validationResults)
        {
            // Only modified entities are touched, and no validation result is ever added to the
            // collection.
            if (state == EntityState.Modified)
            {
                var affectation = pat.Affectations.FirstOrDefault();
                if (affectation != null)
                {
                    // Only the first assignment in collection order receives the patrimoine's full
                    // code.
                    affectation.CodeComplet = pat.CodeComplet;
                }
            }
        }
    }
}
