using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.Data;
using System.Linq;
using System.Reflection;
namespace Dalrozo.Data
{

    /// <summary>
    /// an enumeration implementing <see cref="System.Data.Entity.EntityState"/>
    /// </summary>
    [System.Flags]
    public enum EntityState
    {
        /// <summary>
        /// Values are distinct single bits, so states can be combined with | and tested with &amp;;
        /// no value is zero, so a default(EntityState) matches none of them.
        /// </summary>
        Added = 0b_0100,
        Deleted = 0b_1000,
        Modified = 0b_10000,

        /// <summary>
        /// None, Finish and Updated take the next free bits (32, 64, 128); 1 and 2 stay free because
        /// System.Data.Entity.EntityState uses them for Detached and Unchanged.
        /// </summary>
        None = 0b_10_0000,
        Finish = 0b_100_0000,
        Updated = 0b_1000_0000
    }
    public interface IContext : System.IDisposable
    {
        /// <param name="createProxy">true for a true instance of <typeparamref name="E"/>, 
        /// false for a proxy of <typeparamref name="E"/>. Take the measures below if it is set to false.   
        /// Do not attempt to add instances of associated types that get only proxy instances, because this results in a FK violation.
        /// Instead associate existing instances of the type. Other unfeasible associations as the one type -&gt; null (i.e. an InvalidOperationException occurs 
        /// when I attempt to write nullable = null to the DB) </param>
        E Insert<E>(E entity, bool createProxy = true) where E : class;
        E Update<E>(E entity) where E : class;
        E Delete<E>(E entity) where E : class;
        System.Type GetObjectType(System.Type type);
        int SaveChanges();
    }
    public interface IDbContext : IDbServerUtils, System.IDisposable
    {
        System.Data.Entity.IDbSet<TEntity> Set<TEntity>() where TEntity : class;
        bool AutoDetectChangesEnabled { get; set; }
        bool LazyLoadingEnabled { get; set; }
        bool ProxyCreationEnabled { get; set; }
        bool ValidateOnSaveEnabled { get; set; }
        int? CommandTimeout { get; set; }
        string GetServerVersion();
        bool IsOracle();
        bool IsOracle12();
        bool IsPostgre();
        DataTable ExecuteQuery(string queryText);
        /// <summary>
        /// Returns only the rows, without the column schema ExecuteQuery's DataTable carries.
        /// </summary>
        DataRowCollection ExecuteQueryCSV(string queryText);
        /// <summary>
        /// Database schema that raw SQL prefixes table names with; empty when none applies.
        /// </summary>
        string SchemaName { get; }
        /// <summary>
        /// Attaches the entity as modified, as <see cref="IContext.Update{E}"/> does.
        /// </summary>
        E Update<E>(E entity) where E : class;
        /// <summary>
        /// Marks the entity as deleted, as <see cref="IContext.Delete{E}"/> does.
        /// </summary>
        E Delete<E>(E entity) where E : class;

        System.Data.Entity.Database Database { get; }
        int SaveChanges();
        /// <summary>
        /// One flag sets change detection, lazy loading and proxy creation together, per the
        /// parameter name; disableLazysLoading and readOnly then turn lazy loading or change
        /// detection off. The other options name how the caller uses the context.
        /// </summary>
        void Initialize(bool detectchanges_lazy_proxy = true, bool disableLazysLoading = false, bool readOnly = false, bool useCache = true, bool log = true, bool shared = false, bool aNewContext = false);
    }
    /// <summary>
    /// The application's context, as the sequencing and numbering services receive it.
    /// </summary>
    public interface IDalrozoDbContext : IDbContext
    {
    }
    public interface IDbProviderConfiguration
    {
        void Initialize();
    }
    public interface IDbServerUtils
    {
        DateTime GetCurrentDateTime();
    }
    public interface IObjectInitializer<T>
    {
        void Initialize(T obj);
    }
    public interface IKey
    {
        int Id { get; }
    }
    public interface IValidator<T> where T : class
    {
        /// <summary>
        /// Failures are appended to validationResults instead of thrown, so the caller decides how
        /// to report them; state tells which kind of save is being checked.
        /// </summary>
        void Validate(T obj, EntityState state, ICollection<ValidationResult> validationResults);
    }
    public interface IQueryableExtensionsProvider
    {
        System.Linq.IQueryable<T> Include<T, TProperty>(IQueryable<T> source, System.Linq.Expressions.Expression<Func<T, TProperty>> path) where T : class;
        void Load(IQueryable source);
        IQueryable<T> AsNoTracking<T>(IQueryable<T> source) where T : class;
    }
    public interface ISupportLog : IKey
    {
        DateTime? DateSaisie { get; }
        string EntityId { get; }
        string Code { get; }
        string Libelle { get; }
        string Valeur { get; }
    }
    /// <summary>
    /// Late-bound call: target is null for static members and parameters follow declaration order.
    /// </summary>
    public delegate object MethodInvoker(object target, object[] parameters);
}
