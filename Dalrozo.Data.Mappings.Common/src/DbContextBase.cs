/*
 * Entity Framework 6 context base that builds its connection from a configuration setting, adapts
 * the model to the provider it finds and runs per-entity hooks resolved from a service provider.
 * The provider is told apart by the connection's class name: SqlConnection, OracleConnection or
 * NpgsqlConnection. The constructor creates the connection, then Init wires the validator and
 * initializer lookups and the materialization event. OnModelCreating later reads SchemaName and
 * the connection type to choose the default schema and naming conventions. Insert, Update and
 * Delete attach detached entities as proxy copies and set their state, but none of them calls
 * SaveChanges. ValidateEntity and ObjectMaterialized pass entities to the cached
 * MethodInvokerCollection lookups.
 */
using Dalrozo.Utils;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Metadata.Edm;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.Infrastructure.Interception;
using System.Data.Entity.Validation;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;

/// <summary>
/// DbContextBase points EF to this class through its DbConfigurationType attribute. EF6 keeps one
/// DbConfiguration per application domain, so both interceptors see the commands of every context
/// there, and each one checks the connection type itself.
/// </summary>
public class MyDbConfiguration : DbConfiguration
{
    public MyDbConfiguration()
    {
        AddInterceptor(new Dalrozo.Data.Mappings.Common.NVarcharInterceptor());
        AddInterceptor(new Dalrozo.Data.Mappings.Common.DateTimeInterceptor());
    }
}

namespace Dalrozo.Data
{
    /// <summary>
    /// Contexte de base de données.
    /// </summary>
    [DbModelBuilderVersion(DbModelBuilderVersion.Latest)]
    [DbConfigurationType(typeof(MyDbConfiguration))]
    public abstract class DbContextBase : DbContext, IDbContext, IDbServerUtils, IDisposable, IContext
    {
        /// <summary>
        /// Constructeur principal.
        /// </summary>
        public DbContextBase(IServiceProvider serviceProvider, string key, string section = "appSettings")
            : base(GetDbConnection(key, section), true)
        {
            // Section must be set before anything reads SchemaName, which looks up the Schema
            // setting in this same section. The base call passed true, so the context owns and
            // disposes the connection built by GetDbConnection.
            Section = section;
            Init(serviceProvider);
        }

        private string Section { get; set; }

        /// <summary>
        /// Nom du schéma de base de données.
        /// </summary>
        protected virtual string AdminName
        {
            // Default admin user name that SchemaName accepts as a schema; derived contexts can
            // override it.
            get { return "adminatal"; }
        }

        /// <summary>
        /// Retourne le nom du schéma de base de données.
        /// </summary>
        public string SchemaName
        {
            get
            {
                // An explicit Schema setting in the section wins. Only when it is blank is the
                // schema worked out from the connection's user.
                string schemaName = Settings.GetSettingValue("Schema", Section, false);
                if (string.IsNullOrWhiteSpace(schemaName))
                {
                    DbConnectionStringBuilder cnxStr = new DbConnectionStringBuilder();
                    cnxStr.ConnectionString = Database.Connection.ConnectionString;
                    string userName = null;
                    string[] keywords = new string[] { "USER ID", "UID", "USERNAME" };
                    foreach (string key in cnxStr.Keys)
                    {
                        // Keys are compared in upper case, so "User Id", "uid" and "UserName" all
                        // match. The first matching key wins, and its value is lowercased.
                        if (keywords.Contains(key.ToUpper()))
                        {
                            userName = cnxStr[key].ToString().ToLower();
                            break;
                        }
                    }
                    // superdvlp est un alias pour adminatal ou dalrozo
                    schemaName = userName != null && (userName == "superdvlp" || userName == AdminName) ? userName : null;
                    // Worked cases: user ADMINATAL on SQL Server gives adminatal. User bob on
                    // Oracle gives null, so no default schema is set. User bob or superdvlp on
                    // PostgreSQL gives public.
                    if (Database.Connection.GetType().Name == "NpgsqlConnection")
                    {
                        // superdvlp est un schéma inexistant; il faut toujours définir le schéma en dur
                        if (string.IsNullOrWhiteSpace(schemaName) || schemaName == "superdvlp")
                            schemaName = "public";
                    }
                }
                // Whitespace is folded to null, so callers only need a null check.
                return !string.IsNullOrWhiteSpace(schemaName) ? schemaName : null;
            }
        }

        private string m_serverVersion;
        /// <summary>
        /// The result is cached per context instance after the first call. The connection is opened
        /// only to read ServerVersion and is closed again.
        /// </summary>
        public string GetServerVersion()
        {
            if (m_serverVersion == null)
            {
                var cnx = Database.Connection;
                cnx.Open();
                m_serverVersion = cnx.ServerVersion;
                cnx.Close();
            }
            return m_serverVersion;
        }

        private string m_serverType;
        /// <summary>
        /// Returns the connection's class name, cached per instance. With no connection it returns
        /// null and caches nothing, so a later call tries again. A connection that is already open
        /// is left open.
        /// </summary>
        public string GetServerType()
        {
            if (m_serverType == null)
            {
                var cnx = Database.Connection;
                if (cnx == null)
                {
                    return m_serverType;
                }
                if (cnx.State != ConnectionState.Open)
                {
                    cnx.Open();
                    m_serverType = cnx.GetType().Name;
                    cnx.Close();
                }
                else
                {
                    m_serverType = cnx.GetType().Name;
                }
            }
            return m_serverType;
        }

        public bool IsOracle()
        {
            return GetServerType() == "OracleConnection";
        }
        public bool IsOracle12()
        {
            // Matches on the start of the version string: "19.3" passes, "11.2" does not. Only the
            // listed major versions count.
            return GetServerType() == "OracleConnection" && (GetServerVersion().StartsWith("12") || GetServerVersion().StartsWith("18") || GetServerVersion().StartsWith("19") || GetServerVersion().StartsWith("21"));
        }
        public bool IsPostgre()
        {
            return GetServerType() == "NpgsqlConnection";
        }

        /// <summary>
        /// Accès au timeout des commandes.
        /// </summary>
        public int? CommandTimeout
        {
            // Null means the provider's default. Initialize, ExecuteQuery and ExecuteQueryCSV
            // change this value for the whole context.
            get { return Database.CommandTimeout; }
            set { Database.CommandTimeout = value; }
        }

        /// <summary>
        /// Accès à l'interrupteur de détection de changements;
        /// </summary>
        public bool AutoDetectChangesEnabled
        {
            get { return Configuration.AutoDetectChangesEnabled; }
            set { Configuration.AutoDetectChangesEnabled = value; }
        }

        /// <summary>
        /// Accès à la configuration d'utilisation du lazy loading.
        /// </summary>
        public bool LazyLoadingEnabled
        {
            get { return Configuration.LazyLoadingEnabled; }
            set { Configuration.LazyLoadingEnabled = value; }
        }

        /// <summary>
        /// Accès à la configuration d'utilisation du proxy.
        /// </summary>
        public bool ProxyCreationEnabled
        {
            get { return Configuration.ProxyCreationEnabled; }
            set { Configuration.ProxyCreationEnabled = value; }
        }

        /// <summary>
        /// Accès à l'interrupteur de validation.
        /// </summary>
        public bool ValidateOnSaveEnabled
        {
            get { return Configuration.ValidateOnSaveEnabled; }
            set { Configuration.ValidateOnSaveEnabled = value; }
        }

        /// <summary>
        /// Accès au contexte objet.
        /// </summary>
        protected ObjectContext ObjectContext
        {
            // Underlying ObjectContext, used for proxy creation, state entries and Entity SQL
            // queries.
            get { return ((IObjectContextAdapter)this).ObjectContext; }
        }

        /// <summary>
        /// Collection des initialiseurs pour les objets mappés.
        /// </summary>
        private MethodInvokerCollection ObjectInitializers { get; set; }

        /// <summary>
        /// Collection des validateurs pour les objets mappés.
        /// </summary>
        private MethodInvokerCollection Validators { get; set; }

        /// <summary>
        /// Accès au container.
        /// </summary>
        protected IServiceProvider ServiceProvider { get; set; }

        // Données privées.
        //###################################################################

        /// <summary>
        /// Prépare une connection à la base de données à partir d'une clé et un nom de section de configuration.
        /// </summary>
        private static DbConnection GetDbConnection(string key, string sectionName)
        {
            // The value stored under key in the section is handed to ConnectionFactory to build
            // the DbConnection. The method is static because it runs inside the base constructor
            // call, before the instance exists.
            var s = Settings.GetSettingValue(key, sectionName, true);
            ConnectionFactory connectionFactory = new ConnectionFactory();
            return connectionFactory.CreateConnection(s);
        }

        private void Init(IServiceProvider serviceProvider)
        {
            ServiceProvider = serviceProvider;
            // Calls Database.SetInitializer<T>(null) with T set to the runtime context type.
            // Reflection is needed because T is the derived class, and the call turns off EF's
            // database initialization for that type.
            typeof(Database).GetMethod("SetInitializer").MakeGenericMethod(GetType()).Invoke(null, new object[] { null });
            // Validators resolve IValidator<T>.Validate and initializers resolve
            // IObjectInitializer<T>.Initialize for each entity type T, both from the same service
            // provider.
            Validators = new MethodInvokerCollection(serviceProvider, typeof(IValidator<>), "Validate");
            ObjectInitializers = new MethodInvokerCollection(serviceProvider, typeof(IObjectInitializer<>), "Initialize");
            // Runs the initializers on every entity EF materializes from a query.
            ObjectContext.ObjectMaterialized += ObjectContext_ObjectMaterialized;
        }

        /// <summary>
        /// Skips the initializers only for Patrimoine entities on PostgreSQL. Every other entity,
        /// and Patrimoine on other providers, goes through ObjectInitializers.
        /// </summary>
        void ObjectContext_ObjectMaterialized(object sender, ObjectMaterializedEventArgs e)
        {
            // Certains objects Postgre on un id null (Patrimoine)
            if (Database.Connection.GetType().Name != "NpgsqlConnection" || !(e.Entity is Dalrozo.Data.Models.Patrimoine.Patrimoine))
            {
                ObjectInitializers.TryInvoke(e.Entity);
            }
        }

        /// <summary>
        /// EF's validation of an added or modified entity runs the registered IValidator of its type
        /// first (it may fill in defaults), then adds its results to EF's own.
        /// </summary>
        protected override DbEntityValidationResult ValidateEntity(DbEntityEntry entityEntry, IDictionary<object, object> items)
        {
            var validationResults = new List<System.ComponentModel.DataAnnotations.ValidationResult>();
            // The validator runs before EF's own checks, so any values it sets are already in
            // place when base.ValidateEntity examines the entity. It receives the entity, its
            // state and the list to fill.
            Validators.TryInvoke(entityEntry.Entity, (EntityState)entityEntry.State, validationResults);
            var result = base.ValidateEntity(entityEntry, items);
            foreach (var validationResult in validationResults)
                result.ValidationErrors.Add(new DbValidationError(validationResult.MemberNames.FirstOrDefault(), validationResult.ErrorMessage));
            return result;
        }

        /// <summary>
        /// Accès aux ensembles d'entités.
        /// </summary>
        public new IDbSet<TEntity> Set<TEntity>()
            where TEntity : class
        {
            // Hides DbContext.Set so callers get the IDbSet interface over the set the base
            // returns.
            return base.Set<TEntity>();
        }

        /// <summary>
        /// Mapper les entités de données.
        /// </summary>
        protected override void OnModelCreating(DbModelBuilder modelBuilder)
        {
            base.OnModelCreating(modelBuilder);
            // By default EF builds the model once per context type and reuses it. The schema and
            // conventions chosen here therefore come from the connection of the first instance of
            // that type.
            string schemaName = SchemaName;
            if (!string.IsNullOrWhiteSpace(schemaName))
            {
                // Pour Postgre le schéma est en minuscules, sinon en majuscules
                modelBuilder.HasDefaultSchema(Database.Connection.GetType().Name == "NpgsqlConnection" ? schemaName.ToLower() : schemaName.ToUpper());
            }

            // Oracle fait le join en ToUpper ce qui complique
            if (Database.Connection.GetType().Name == "OracleConnection")
            {
                // Oracle and PostgreSQL get store-model casing conventions. SQL Server gets none,
                // so names keep their mapped case there.
                modelBuilder.Conventions.Add(new Mappings.Common.UppercaseJunctionTableNameConvention());
                modelBuilder.Conventions.Add(new Mappings.Common.UppercaseColumnNameConvention());
            }
            if (Database.Connection.GetType().Name == "NpgsqlConnection")
            {
                modelBuilder.Conventions.Add(new Mappings.Common.LowercaseJunctionTableNameConvention());
                modelBuilder.Conventions.Add(new Mappings.Common.LowercaseTableNameConvention());
                modelBuilder.Conventions.Add(new Mappings.Common.LowercaseColumnNameConvention());
            }
            // Applies on every provider: each decimal property gets precision 21 and scale 6.
            modelBuilder.Conventions.Add(new Mappings.Common.DecimalTypeConvention());

            // Runs last, after the schema and conventions are set.
            AddConfigurations(modelBuilder);
        }

        /// <summary>
        /// Ajoutez des assemblies
        /// </summary>
        /// <param name="modelBuilder"></param>
        protected virtual void AddConfigurations(DbModelBuilder modelBuilder)
        {
            // Adds every EntityTypeConfiguration and ComplexTypeConfiguration found in the
            // assembly of the runtime context type. That is the derived class's assembly, not
            // necessarily this one.
            modelBuilder.Configurations.AddFromAssembly(Assembly.GetAssembly(GetType()));
        }

        /// <summary>
        /// Retourne le type de l'objet spécifié.
        /// </summary>
        /// <param name="type">Le type de la variable à analyser.</param>
        public Type GetObjectType(Type type)
        {
            // Maps a proxy type back to the entity type it derives from. A non-proxy type comes
            // back unchanged.
            return ObjectContext.GetObjectType(type);
        }

        /// <summary>
        /// Retourne la date du jour.
        /// </summary>
        public DateTime GetCurrentDateTime()
        {
            // The Entity SQL function CurrentDateTime() is evaluated by the database, so this
            // returns the server's clock, not the application machine's.
            return ObjectContext.CreateQuery<DateTime>("CurrentDateTime()").AsEnumerable().First();
        }

        /// <summary>
        /// Crée un objet d'un type dérivé.
        /// </summary>
        private E CreateProxyObject<E>(E entity) where E : class
        {
            // CreateObject returns an EF proxy subclass when proxy creation is on and E allows it,
            // otherwise a plain E.
            var proxy = ObjectContext.CreateObject<E>();
            if (proxy.GetType().IsSubclassOf(typeof(E)))
            {
                // AutoMapper copies the entity's values into the proxy. The caller then receives a
                // new instance, not the one it passed.
                AutoMapper.Mapper.Map(entity, proxy, typeof(E), proxy.GetType());
                return proxy;
            }
            else
                return entity;
        }

        /// <summary>
        /// Insère l'entité spécifiée.
        /// </summary>
        public E Insert<E>(E entity, bool createProxy = true)
            where E : class
        {
            var dbEntity = Entry(entity);

            //Vérifier si l'entité est attachée ou détachée
            if (dbEntity.State == System.Data.Entity.EntityState.Detached)
            {
                // Add's result is returned. That result may be the proxy copy rather than the
                // argument, so callers must continue with the returned object.
                entity = Set<E>().Add(createProxy ? CreateProxyObject(entity) : entity);
            }
            else
            {
                //En cas d'entité attachée changer son statut à Ajouter (car objet lazy loading)
                dbEntity.State = System.Data.Entity.EntityState.Added;
            }
            return entity;
        }

        /// <summary>
        /// Met à jour l'entité spécifiée.
        /// </summary>
        public virtual E Update<E>(E entity)
            where E : class
        {
            var dbEntity = Entry(entity);
            //Vérifier si l'entité est attachée ou détachée
            if (dbEntity.State == System.Data.Entity.EntityState.Detached)
            {
                try
                {
                    // The proxy copy is attached as Unchanged and its entry is read again, because
                    // the earlier entry belongs to the caller's instance.
                    entity = Set<E>().Attach(CreateProxyObject(entity));
                    dbEntity = Entry(entity);
                }
                catch (Exception) { throw; }
            }
            else
            {
                try
                {
                    // An entity that is already tracked is marked Modified as a whole.
                    dbEntity.State = System.Data.Entity.EntityState.Modified;
                }
                catch (Exception ex)
                {
                    throw ex;
                }
            }
            // Reads the row again from the database by key; null means the row no longer exists.
            var dbValues = dbEntity.GetDatabaseValues();
            if (dbValues == null)
            {
                // Objet supprimé en base de données
                throw WrapUpdateException(new OptimisticConcurrencyException(Strings.LEntiteAEteSupprimee, null,
                                               new List<ObjectStateEntry>() { ObjectContext.ObjectStateManager.GetObjectStateEntry(entity) }));
            }
            // The stored row becomes the entry's original values, replacing the ones held since
            // attaching or loading.
            dbEntity.OriginalValues.SetValues(dbValues);
            return entity;
        }

        /// <summary>
        /// Supprime l'entité spécifiée.
        /// </summary>
        public virtual E Delete<E>(E entity)
            where E : class
        {
            var dbEntity = Entry(entity);
            //Vérifier si l'entité est attachée ou détachée
            if (dbEntity.State == System.Data.Entity.EntityState.Detached)
            {
                // The entity is attached as a proxy copy, as in Update, before being marked
                // Deleted.
                entity = Set<E>().Attach(CreateProxyObject(entity));
            }
            dbEntity.State = System.Data.Entity.EntityState.Deleted;
            return entity;
        }

        /// <summary>
        /// Attrappe d'exception de mise à jour.
        /// </summary>
        protected Exception WrapUpdateException(UpdateException updateException)
        {
            // Vérification pour savoir si c'est une erreur de concurence
            if (!updateException.StateEntries.Any(e => e.Entity == null)
               && updateException is OptimisticConcurrencyException)
                return new DbConcurrencyException(updateException.Message, updateException);
            // Returns DbConcurrencyException only for an OptimisticConcurrencyException whose
            // state entries all carry an entity. Any other update error becomes DbUpdateException,
            // and both keep the original as inner exception.
            return new DbUpdateException(updateException.Message, updateException);
        }

        /// <summary>
        /// Exécution d'une requête personnalisée
        /// </summary>
        /// <returns> Resultats Datatable </returns>
        public DataTable ExecuteQuery(string queryText)
        {
            // The context's command timeout is set to 500 seconds below and keeps that value after
            // the call.
            var cnx = Database.Connection;

            // Timeout de 500 secondes
            Database.CommandTimeout = 500;

            // The state is remembered so the finally block closes the connection only if this
            // method opened it. A connection the caller had opened stays open.
            var state = cnx.State;
            if (state != ConnectionState.Open)
                cnx.Open();

            try
            {
                using (var command = cnx.CreateCommand())
                {
                    command.CommandText = queryText;
                    using (DataTable tab = new DataTable())
                    {
                        var reader = command.ExecuteReader();
                        tab.Load(reader);
                        // Every table returned by this method gets the same name.
                        tab.TableName = "Open Data";
                        return tab;
                    }
                }
            }
            catch (Exception)
            {
                throw;
            }
            finally
            {
                if (state != ConnectionState.Open)
                    cnx.Close();
            }
        }

        // Objectif permet d'exécuter des commandes et de retourner les erreurs SQL comme Exceptions
        public DataRowCollection ExecuteQueryCSV(string queryText)
        {
            var cnx = Database.Connection;

            // Timeout de 500 secondes
            Database.CommandTimeout = 500;

            var state = cnx.State;
            if (state != ConnectionState.Open)
                cnx.Open();

            try
            {
                using (var command = cnx.CreateCommand())
                {
                    command.CommandText = queryText;
                    using (DataTable tab = new DataTable())
                    {
                        var reader = command.ExecuteReader();
                        tab.Load(reader);
                        return tab.Rows;
                    }
                }
            }
            catch (Exception ex)
            {
                // Only SqlException is wrapped, with a French message prefix and the original as
                // inner exception. Other errors pass through unchanged.
                if (ex is System.Data.SqlClient.SqlException)
                {
                    throw new Exception("Erreur de la requête SQL : " + ex.Message, ex);
                }
                throw;
            }
            finally
            {
                if (state != ConnectionState.Open)
                    cnx.Close();
            }
        }

        /// <summary>
        /// Initialisation du contexte
        /// </summary>
        /// <param name="detectchanges_lazy_proxy"></param>
        public void Initialize(bool detectchanges_lazy_proxy = true, bool disableLazysLoading = false, bool readOnly = false, bool useCache = true, bool log = true, bool shared = false, bool aNewContext = false)
        {
            // Example: (true, readOnly: true) turns change detection off but keeps lazy loading
            // and proxies. (false) turns all three off.
            AutoDetectChangesEnabled = detectchanges_lazy_proxy && !readOnly;
            LazyLoadingEnabled = detectchanges_lazy_proxy && !disableLazysLoading;
            ProxyCreationEnabled = detectchanges_lazy_proxy;
            if (detectchanges_lazy_proxy)
            {
                // le timeout est défini sur le serveur ou appSettings (pour TestVentes sur serveur RDS)
                CommandTimeout = null;
            }
            else
            {
                // The fixed 600-second timeout applies only on this branch; the other branch
                // resets the timeout to null.
                CommandTimeout = 600;
            }
        }

        /// <summary>
        /// Explicit IDbContext implementation that returns DbContext.Database.
        /// </summary>
        Database IDbContext.Database => Database;

        //#####################################################################

        private class MethodInvokerCollection
        {
            /// <summary>
            /// Each collection serves one open generic interface and one method name, such as
            /// IValidator&lt;&gt; with Validate.
            /// </summary>
            public MethodInvokerCollection(IServiceProvider serviceProvider, Type interfaceType, string methodName)
            {
                ServiceProvider = serviceProvider;
                InterfaceType = interfaceType;
                MethodName = methodName;
                Methods = new Dictionary<Type, Tuple<object, MethodInvoker>>();
            }

            private IServiceProvider ServiceProvider { get; set; }

            private string MethodName { get; set; }

            private Type InterfaceType { get; set; }

            /// <summary>
            /// Cache keyed by entity type. A null value records that no service exists for that
            /// type, so the service provider is asked only once per type.
            /// </summary>
            private Dictionary<Type, Tuple<object, MethodInvoker>> Methods { get; set; }

            public object TryInvoke(params object[] args)
            {
                // args[0] must be the entity. Proxy types are mapped back to their entity type, so
                // an entity and its proxy share one cache entry and one service.
                var modelType = ObjectContext.GetObjectType(args[0].GetType());
                Tuple<object, MethodInvoker> mu;
                if (!Methods.TryGetValue(modelType, out mu))
                {
                    // For a model type T this builds the closed interface, for example
                    // IValidator<T>, and asks the service provider for it.
                    var objType = InterfaceType.MakeGenericType(modelType);
                    var obj = ServiceProvider.GetService(objType);
                    if (obj != null)
                    {
                        // The method is taken from the first interface of the service's class that
                        // matches the open interface. FastMethodInvoker then wraps it for repeated
                        // calls.
                        var m = obj.GetType().GetInterfaces().First(t => t.IsSubclassOfGeneric(InterfaceType)).GetMethod(MethodName);
                        mu = Tuple.Create(obj, FastMethodInvoker.GetMethodInvoker(m));
                    }
                    else
                        mu = null;
                    Methods.Add(modelType, mu);
                }
                // The whole args array is passed on, so the interface method's parameters must
                // match what the callers supply. Initializers get the entity alone; validators get
                // the entity, its state and the result list.
                if (mu != null)
                    return mu.Item2.Invoke(mu.Item1, args);
                else
                    return null;
            }
        }
    }

    #region IQueryableExtensionsProvider

    /// <summary>
    /// Each method forwards its arguments to the matching EF QueryableExtensions method and returns
    /// its result.
    /// </summary>
    public class QueryableExtensionsProvider : IQueryableExtensionsProvider
    {

        public IQueryable<T> Include<T, TProperty>(IQueryable<T> source, Expression<Func<T, TProperty>> path) where T : class
        {
            return QueryableExtensions.Include(source, path);
        }

        public void Load(IQueryable source)
        {
            QueryableExtensions.Load(source);
        }

        public IQueryable<T> AsNoTracking<T>(IQueryable<T> source) where T : class
        {
            return QueryableExtensions.AsNoTracking(source);
        }
    }

    #endregion
}
