using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models;

namespace Dalrozo.Data.Services
{
	/// <summary>
	/// base service class handling a DbContext instance (not generic typed)
	/// </summary>
	public abstract class Service : IService
	{
		/// <summary>
		/// initializes a new instance of the Service class.
		/// </summary>
		/// <param name="dbContext">The db context.</param>
		public Service(IDbContext dbContext)
		{
			Context = dbContext;
		}

		protected IDbContext Context { get; private set; }

		/// <summary>
		/// gets the set of the given entity type from the context
		/// </summary>
		/// <typeparam name="TEntity">The type of the entity.</typeparam>
		/// <returns></returns>
		protected IDbSet<TEntity> Set<TEntity>() where TEntity : class => Context.Set<TEntity>();

		/// <summary>
		/// gets the current date and time of the database server
		/// </summary>
		/// <returns></returns>
		protected DateTime GetCurrentDateTime() => ((IDbServerUtils)Context).GetCurrentDateTime();
	}

	/// <summary>
	/// service base class for a specific entity type using an IValidator interface implementation
	/// </summary>
	/// <typeparam name="TEntity">The type of the entity.</typeparam>
	public abstract class ServiceBaseClass<TEntity> : Service, IValidator<TEntity> where TEntity : class
	{
		/// <summary>
		/// Initializes a new instance of the ServiceBaseClass class.
		/// </summary>
		/// <param name="dbContext">The database context.</param>
		public ServiceBaseClass(IDbContext dbContext)
			: base(dbContext)
		{
		}

		/// <summary>
		/// Sets this instance.
		/// </summary>
		/// <returns></returns>
		protected IDbSet<TEntity> Set() => Set<TEntity>();

		/// <summary>
		/// Validates the specified entity.
		/// </summary>
		/// <param name="entity">The entity.</param>
		/// <param name="state">The state.</param>
		/// <param name="validationResults">The validation results.</param>
		public virtual void Validate(TEntity entity, EntityState state, ICollection<ValidationResult> validationResults)
		{
		}
	}

	public abstract class ServiceBase<TEntity> : ServiceBaseClass<TEntity>, IServiceBase<TEntity>
		where TEntity : TimeStampedEntity
	{
		public ServiceBase(IDbContext dbContext)
			: base (dbContext)
		{
		}

		/// <summary>
		/// Hook to get notified of added data entity
		/// </summary>
		/// <param name="entity">instance of the added model</param> 
		public virtual void OnAdded(TEntity entity)
		{
			// base call for derived classes
			OnModified(EntityState.Added, entity);
		}

		/// <summary>
		/// Hook to get notified of edited data entity
		/// </summary>
		/// <param name="entity">instance of the updated model</param> 
		public virtual void OnUpdated(TEntity entity)
		{
			// base call for derived classes
			OnModified(EntityState.Modified, entity);
		}

		/// <summary>
		/// Hook to get notified of deleted data entity
		/// </summary>
		/// <param name="entity">instance of the deleted model</param> 
		public virtual void OnDeleted(TEntity entity)
		{
			// base call for derived classes
			OnModified(EntityState.Deleted, entity);
		}

		/// <summary>
		/// Hook to get notified of modified state data entity
		/// </summary>
		/// <param name="entityState">state of the model</param>
		/// <param name="entity">instance of the updated model</param>
		protected virtual void OnModified(EntityState entityState, TEntity entity)
		{
		}

		/// <summary>
		/// hook to get notified before adding ('do'ing, not done yet)
		/// </summary>
		/// <param name="entity">instance of the added model</param>
		/// <returns>TEntity</returns>
		public virtual TEntity BeforeAdd(TEntity entity)
		{
			return entity;
		}

		/// <summary>
		/// hook to get notified before adding ('do'ing, not done yet)
		/// with the current DTO of the form (POST or other processing)
		/// </summary>
		/// <param name="entity">instance of the added model</param>
		/// <returns>TEntity</returns>
		public virtual TEntity BeforeAdd(TEntity entity, DTO dto)
		{
			return entity;
		}

		/// <summary>
		/// hook to get notified before modifying ('do'ing, not done yet)
		/// with the current model that reflects the stored view of it
		/// </summary>
		/// <param name="entity">instance of the model</param>
		/// <returns>TEntity</returns>
		public virtual TEntity BeforeModify(TEntity entity)
		{
			return entity;
		}

		/// <summary>
		/// Hook to get notified of added data entity after the save operation
		/// </summary>
		/// <param name="entity">instance of the added model</param> 
		public virtual void OnAfterAdded(TEntity entity)
		{
		}

		/// <summary>
		/// Hook to get notified of updated data entity after the save operation
		/// </summary>
		/// <param name="entity">instance of the updated model</param> 
		public virtual void OnAfterUpdated(TEntity entity)
		{
		}

		/// <summary>
		/// With no timestamp the whole set is returned; otherwise only entities where this entity
		/// or a related time-stamped entity changed after upsizeTs.
		/// </summary>
		public virtual IQueryable<TEntity> Queries(DateTime? upsizeTs = null)
		{
			var set = this.Set();
			if (!upsizeTs.HasValue)
			{
				return set;
			}

			var entityType = typeof(TEntity);
			var xpt = Expression.Parameter(entityType);
			// The list starts empty for each query, so the enumerable guard only applies within
			// one expression build.
			var expression = this.GetExpression(new List<Type>(), null, entityType, xpt, Expression.Constant(upsizeTs.Value));

			return set.Where(Expression.Lambda<Func<TEntity, bool>>(expression, xpt));
		}

		/// <summary>
		/// Recursive processing of building expression tree search base on TimeStamp in models
		/// </summary>
		/// <param name="enumerableTypeProcessed">List of enumerable types processed to avoid infinite loop on enumerable elements</param>
		/// <param name="expression">Expression where to add the timestamp condition</param>
		/// <param name="entityType">Main model type where to search for the TimeStampedEntity type</param>
		/// <param name="property">Entity or Entity enumerable where to search for a TimeStampedEntity type</param>
		/// <param name="dateTime">Constant expression date to compare TimeStamp where to search for a TimeStampedEntity type</param>
		/// <returns></returns>
		protected Expression GetExpression(List<Type> enumerableTypeProcessed, Expression expression, Type entityType, Expression property, ConstantExpression dateTime)
		{
			var timeStampedType = typeof(TimeStampedEntity);
			var enumerableType = typeof(IEnumerable<>);

			// timeStamp property search
			var timeStampedProperty = timeStampedType.GetProperty("TimeStamp");
			// expression that test the 'greater than' operation
			var binaryExpression = Expression.GreaterThan(Expression.Property(property, timeStampedProperty), dateTime);
			// Add the expression (Or an OrElse)
			expression = expression == null ? (Expression)binaryExpression : Expression.OrElse(expression, binaryExpression);

			// exploring all current entity properties
			foreach (var property_ in entityType.GetProperties())
			{
				// discard properties attributed with IgnoreDataMemberAttribute
				if (property_.GetCustomAttributes(typeof(System.Runtime.Serialization.IgnoreDataMemberAttribute), false).Any())
				{
					continue;
				}

				var propertyType = property_.PropertyType;
				// Entity search
				if (timeStampedType.IsAssignableFrom(propertyType))
				{
					if (!enumerableTypeProcessed.Contains(propertyType))
					{
						enumerableTypeProcessed.Add(propertyType);
						expression = this.GetExpression(enumerableTypeProcessed, expression, propertyType, Expression.Property(property, property_), dateTime);
						enumerableTypeProcessed.Remove(propertyType);
					}
					continue;
				}
				// Enumerable search
				if (propertyType.IsSubclassOfGeneric(enumerableType) && !enumerableTypeProcessed.Contains(enumerableType))
				{
					enumerableTypeProcessed.Add(enumerableType);
					// This reassigns entityType, so properties examined later in this loop are
					// read from the collection element type rather than the current entity type.
					entityType = property_.PropertyType.GetGenericArguments()[0];
					var xpt = Expression.Parameter(entityType);
					// Collection properties become x.Items.Any(i => i.TimeStamp > date ...), built
					// with a fresh parameter per element type.
					expression = Expression.OrElse(expression,
						Expression.Call(typeof(Enumerable), "Any", new Type[] { entityType }, Expression.Property(property, property_), Expression.Lambda(this.GetExpression(enumerableTypeProcessed, null, entityType, xpt, dateTime), xpt)));
				}
			}
			return expression;
		}
	}

	/// <summary>
	/// base service class for a specific entity type (TEntity)
	/// </summary>
	/// <typeparam name="TEntity">The type of the entity.</typeparam>
	public abstract class Service<TEntity> : ServiceBase<TEntity>, IService<TEntity>
		where TEntity : Entity
	{
		/// <summary>
		/// initializes a new instance of the Service class.
		/// </summary>
		/// <param name="dbContext">The database context.</param>
		public Service(IDbContext dbContext)
			: base (dbContext)
		{
		}

		/// <summary>
		/// gets a TEntity instance by its unique identifier key
		/// </summary>
		/// <param name="id">the row identifier</param>
		/// <returns>Entity</returns>
		public virtual TEntity GetById(int id) => Set<TEntity>().SingleOrDefault(e => e.Id == id);

		/// <summary>
		/// sorted list of id key value of the instance
		/// </summary>
		/// <returns></returns>
		public virtual IEnumerable<int> GetIds() => Set<TEntity>().OrderBy(i => i.Id).Select(i => i.Id);
	}
}
