/*
 * Entity Framework 6 context that builds its model from the mapping classes it finds by
 * reflection, and stamps, numbers, validates and saves entities. For the inheritance mappings it
 * adds a discriminator column and value, with a column type chosen by whether the connection is
 * Npgsql. While building the model it fills three static dictionaries, shared by every instance,
 * that map each entity type to its sequence, numbering and external numbering codes. SaveChanges
 * reads those dictionaries to give added entities their Id, Numero and patrimony number. It gets
 * these through injected services that work on a second context from a new service scope. It then
 * sets timestamps, validates, and retries the save on concurrency conflicts, so AddConfigurations
 * must have run before any save that needs those codes.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Data.Entity.Core;
using System.Data.Entity.Core.Objects;
using System.Data.Entity.Infrastructure;
using System.Data.Entity.ModelConfiguration;
using System.Data.Entity.ModelConfiguration.Configuration;
using System.Data.Entity.Validation;
using System.Data.SqlTypes;
using System.Linq;
using System.Linq.Expressions;
using System.Reflection;
using Dalrozo.Data.Mappings;
using Dalrozo.Data.Mappings.Batiments;
using Dalrozo.Data.Mappings.Commun;
using Dalrozo.Data.Mappings.EspaceVert;
using Dalrozo.Data.Mappings.HOM;
using Dalrozo.Data.Mappings.ParcAuto;
using Dalrozo.Data.Mappings.Patrimoine;
using Dalrozo.Data.Mappings.Voirie;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Batiment;
using Dalrozo.Data.Models.Budget;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.EspaceVert;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Voirie;
using Dalrozo.Data.Numbering;
using Dalrozo.Data.Sequencing;
using Microsoft.Extensions.DependencyInjection;

namespace Dalrozo.Data
{
    /// <summary>
    /// Application context that adds code-driven key and number assignment, timestamping,
    /// archive-on-delete for Patrimoine and a bounded retry on concurrency errors to the shared
    /// base context.
    /// </summary>
    public class DbContext : DbContextBase, IDalrozoDbContext
    {
        /// <summary>
        /// Creates the three type-to-code dictionaries once per process, empty, so that
        /// AddConfigurations can add to them the first time a model is built.
        /// </summary>
        static DbContext()
        {
            DbContext.PrimaryKeys = new Dictionary<Type, CodeSequence>();
            DbContext.Numbers = new Dictionary<Type, CodeNumerotation>();
            DbContext.NumerosExternes = new Dictionary<Type, TypeNumerotationExterne>();
        }

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="DbContext"/> class.
        /// </summary>
        /// <param name="serviceProvider">The service provider.</param>
        /// <param name="sequencingService">The sequencing service.</param>
        public DbContext(
          IServiceProvider serviceProvider,
          ISequencingService sequencingService,
          INumberingService numberingService,
          INumerotationExterneService numerotationExterneService)
          : base(serviceProvider, "DatabaseName".ToUpper(), "appSettings")
        {
            // Keeps the injected services for SaveChanges, which calls them only while handling
            // entities in the Added state.
            SequencingService = sequencingService;
            NumberingService = numberingService;
            NumerotationExterneService = numerotationExterneService;
        }

        #endregion

        #region Private/internal properties

        /// <summary>
        /// This private static dictionary maintains correspondence between an Entity Type and its code in the Sequence table.
        /// </summary>
        private static Dictionary<Type, CodeSequence> PrimaryKeys { get; set; }

        /// <summary>
        /// This private static dictionary maintains correspondence between an Entity Type and its code in the Numerotation table.
        /// </summary>
        private static Dictionary<Type, CodeNumerotation> Numbers { get; set; }

        /// <summary>
        /// This private static dictionary maintains correspondence between an Entity Type and its code in the Numerotation externe table.
        /// </summary>
        private static Dictionary<Type, TypeNumerotationExterne> NumerosExternes { get; set; }

        /// <summary>
        /// Hands out the next Id for a sequence code; SaveChanges calls it with the code found by
        /// GetCodeSequence.
        /// </summary>
        private ISequencingService SequencingService { get; }

        /// <summary>
        /// Hands out the next Numero for a numbering code taken from the Numbers dictionary.
        /// </summary>
        private INumberingService NumberingService { get; }

        /// <summary>
        /// Checks for and hands out external patrimony numbers for a code taken from the
        /// NumerosExternes dictionary.
        /// </summary>
        private INumerotationExterneService NumerotationExterneService { get; }

        #endregion

        #region Private/internal methods

        /// <summary>
        /// Walks up the base types of a configuration class until it reaches a closed
        /// EntityTypeConfiguration&lt;T&gt; and returns that T. For example, a map deriving at some
        /// level from EntityTypeConfiguration&lt;Foo&gt; gives typeof(Foo). It returns null if the
        /// chain ends without meeting that generic definition.
        /// </summary>
        public Type GetEntityType(Type type)
        {
            // Checks IsGenericType first because GetGenericTypeDefinition throws on a non-generic
            // type.
            while (type != null && (!type.IsGenericType || !(type.GetGenericTypeDefinition() == typeof(EntityTypeConfiguration<>))))
                type = type.BaseType;
            return type == null ? (Type)null : type.GetGenericArguments()[0];
        }

        /// <summary>
        /// Adds the configurations.
        /// </summary>
        /// <param name="modelBuilder">The model builder.</param>
        protected override void AddConfigurations(DbModelBuilder modelBuilder)
        {
            // Scans the assembly of the runtime type of this context, not the assembly this class
            // is compiled in. It keeps every type that the IsSubclassOfGeneric check matches
            // against StructuralTypeConfiguration<>.
            IEnumerable<Type> source = ((IEnumerable<Type>)Assembly.GetAssembly(this.GetType()).GetTypes()).Where<Type>((Func<Type, bool>)(type => type.IsSubclassOfGeneric(typeof(System.Data.Entity.ModelConfiguration.Configuration.StructuralTypeConfiguration<>))));
            // The static code dictionaries are filled only while PrimaryKeys is still empty. This
            // keeps a second model build from calling Dictionary.Add again with the same keys,
            // which would throw.
            bool flag = PrimaryKeys.Count > 0;
            foreach (Type type in source)
            {
                // Abstract configuration bases cannot be created, so only concrete map classes are
                // registered.
                if (!type.IsAbstract)
                {
                    // Needs a public parameterless constructor. The variable is dynamic so that
                    // the later property reads and the Configurations.Add overload are resolved at
                    // run time from the actual map type.
                    dynamic collection = (dynamic)Activator.CreateInstance(type);
                    // Cas particuliers des Map discriminator.
                    if (base.Database.Connection.GetType().Name != "NpgsqlConnection")
                    {
                        // In each of these name-matched cases the instance from Activator is
                        // dropped for a new one with a Requires condition. That condition maps the
                        // class to one value of a shared discriminator column. The match is on the
                        // simple class name alone, so renaming a map class silently removes its
                        // discriminator.
                        if (type.Name == "TacheBatimentMap")
                        {
                            TacheBatimentMap tacheBatimentMap = new TacheBatimentMap();
                            // Here the column type is the generic name "int"; the Npgsql branch
                            // below uses the PostgreSQL names int4 and int2 for the same values.
                            tacheBatimentMap.Map((Action<EntityMappingConfiguration<TacheBatiment>>)(m => m.Requires("code_type_tache").HasValue<int>(1).HasColumnType("int")));
                            collection = (dynamic)tacheBatimentMap;
                        }

                        if (type.Name == "TacheEspaceVertMap")
                        {
                            TacheEspaceVertMap tacheEspaceVertMap = new TacheEspaceVertMap();
                            tacheEspaceVertMap.Map((Action<EntityMappingConfiguration<TacheEspaceVert>>)(m => m.Requires("code_type_tache").HasValue<int>(2).HasColumnType("int")));
                            collection = (dynamic)tacheEspaceVertMap;
                        }

                        if (type.Name == "TacheVoirieMap")
                        {
                            TacheVoirieMap tacheVoirieMap = new TacheVoirieMap();
                            tacheVoirieMap.Map((Action<EntityMappingConfiguration<TacheVoirie>>)(m => m.Requires("code_type_tache").HasValue<int>(4).HasColumnType("int")));
                            collection = (dynamic)tacheVoirieMap;
                        }
                        if (type.Name == "BudgetOrdreMap")
                        {
                            BudgetOrdreMap dataMapping = new BudgetOrdreMap();
                            // The budget discriminator value is a short but is declared as "int"
                            // here, whereas the Npgsql branch declares it as int2.
                            dataMapping.Map((Action<EntityMappingConfiguration<BudgetOrdre>>)(m => m.Requires("code_nature_de_budget").HasValue<short>(2).HasColumnType("int")));
                            collection = (dynamic)dataMapping;
                        }
                        if (type.Name == "BudgetReelMap")
                        {
                            BudgetReelMap budgetReelMapping = new BudgetReelMap();
                            budgetReelMapping.Map((Action<EntityMappingConfiguration<BudgetReel>>)(m => m.Requires("code_nature_de_budget").HasValue<short>(1).HasColumnType("int")));
                            collection = (dynamic)budgetReelMapping;
                        }

                        if (type.Name == "BatimentMap")
                        {
                            BatimentMap batimentMapping = new BatimentMap();
                            batimentMapping.Map((Action<EntityMappingConfiguration<Batiment>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(1).HasColumnType("int")));
                            collection = (dynamic)batimentMapping;
                        }

                        if (type.Name == "EspaceVertMap")
                        {
                            EspaceVertMap espaceVertMapping = new EspaceVertMap();
                            espaceVertMapping.Map((Action<EntityMappingConfiguration<EspaceVert>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(2).HasColumnType("int")));
                            collection = (dynamic)espaceVertMapping;
                        }

                        if (type.Name == "VoirieMap")
                        {
                            VoirieMap dataMapping = new VoirieMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<Voirie>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(4).HasColumnType("int")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "VehiculeMap")
                        {
                            VehiculeMap vehiculeMap = new VehiculeMap();
                            vehiculeMap.Map((Action<EntityMappingConfiguration<Vehicule>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(8).HasColumnType("int")));
                            collection = (dynamic)vehiculeMap;
                        }
                        if (type.Name == "SiteMap")
                        {
                            SiteMap siteMap = new SiteMap();
                            // Every map in this group uses the code_type_patrimoine column with
                            // its own value, so the values must stay distinct or rows of different
                            // types could not be told apart.
                            siteMap.Map((Action<EntityMappingConfiguration<Site>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(512).HasColumnType("int")));
                            collection = (dynamic)siteMap;
                        }

                        if (type.Name == "ElementDeclaratifMap")
                        {
                            ElementDeclaratifMap dataMapping = new ElementDeclaratifMap();
                            // Element maps share the code_type_ed column with values 0, 1, 2 and
                            // 3. ElementDeclaratifPatrimoineMap instead uses code_type_patrimoine
                            // with value 16.
                            dataMapping.Map((Action<EntityMappingConfiguration<ElementDeclaratif>>)(m => m.Requires("code_type_ed").HasValue<int>(1).HasColumnType("int")));
                            collection = (dynamic)dataMapping;
                        }
                        if (type.Name == "ElementDeclaratifPatrimoineMap")
                        {
                            ElementDeclaratifPatrimoineMap dataMapping = new ElementDeclaratifPatrimoineMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<ElementDeclaratifPatrimoine>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(16).HasColumnType("int")));
                            collection = (dynamic)dataMapping;
                        }
                        if (type.Name == "GroupeElementsMap")
                        {
                            GroupeElementsMap dataMapping = new GroupeElementsMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<GroupeElements>>)(m => m.Requires("code_type_ed").HasValue<int>(2).HasColumnType("int")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "GroupeModelesElementMap")
                        {
                            GroupeModelesElementMap dataMapping = new GroupeModelesElementMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<GroupeModelesElement>>)(m => m.Requires("code_type_ed").HasValue<int>(3).HasColumnType("int")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "ModeleElementMap")
                        {
                            ModeleElementMap dataMapping = new ModeleElementMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<ModeleElement>>)(m => m.Requires("code_type_ed").HasValue<int>(0).HasColumnType("int")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "HabillementMap")
                        {
                            HabillementMap dataMapping = new HabillementMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<Habillement>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(32).HasColumnType("int")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "MaterielMap")
                        {
                            MaterielMap dataMapping = new MaterielMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<Materiel>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(128).HasColumnType("int")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "OutillageMap")
                        {
                            OutillageMap dataMapping = new OutillageMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<Outillage>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(64).HasColumnType("int")));
                            collection = (dynamic)dataMapping;
                        }
                    }
                    else
                    {
                        // PostgreSQL branch. It has the same maps and discriminator values as
                        // above, and only the column type names differ (int4 for int, int2 for
                        // short). Any new discriminated map must be added to both branches.
                        if (type.Name == "TacheBatimentMap")
                        {
                            TacheBatimentMap tacheBatimentMap = new TacheBatimentMap();
                            tacheBatimentMap.Map((Action<EntityMappingConfiguration<TacheBatiment>>)(m => m.Requires("code_type_tache").HasValue<int>(1).HasColumnType("int4")));
                            collection = (dynamic)tacheBatimentMap;
                        }

                        if (type.Name == "TacheEspaceVertMap")
                        {
                            TacheEspaceVertMap tacheEspaceVertMap = new TacheEspaceVertMap();
                            tacheEspaceVertMap.Map((Action<EntityMappingConfiguration<TacheEspaceVert>>)(m => m.Requires("code_type_tache").HasValue<int>(2).HasColumnType("int4")));
                            collection = (dynamic)tacheEspaceVertMap;
                        }

                        if (type.Name == "TacheVoirieMap")
                        {
                            TacheVoirieMap tacheVoirieMap = new TacheVoirieMap();
                            tacheVoirieMap.Map((Action<EntityMappingConfiguration<TacheVoirie>>)(m => m.Requires("code_type_tache").HasValue<int>(4).HasColumnType("int4")));
                            collection = (dynamic)tacheVoirieMap;
                        }
                        if (type.Name == "BudgetOrdreMap")
                        {
                            BudgetOrdreMap dataMapping = new BudgetOrdreMap();
                            // The short discriminator is stored in a PostgreSQL int2 column,
                            // matching the HasValue<short> type.
                            dataMapping.Map((Action<EntityMappingConfiguration<BudgetOrdre>>)(m => m.Requires("code_nature_de_budget").HasValue<short>(2).HasColumnType("int2")));
                            collection = (dynamic)dataMapping;
                        }
                        if (type.Name == "BudgetReelMap")
                        {
                            BudgetReelMap budgetReelMapping = new BudgetReelMap();
                            budgetReelMapping.Map((Action<EntityMappingConfiguration<BudgetReel>>)(m => m.Requires("code_nature_de_budget").HasValue<short>(1).HasColumnType("int2")));
                            collection = (dynamic)budgetReelMapping;
                        }

                        if (type.Name == "BatimentMap")
                        {
                            BatimentMap batimentMapping = new BatimentMap();
                            batimentMapping.Map((Action<EntityMappingConfiguration<Batiment>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(1).HasColumnType("int4")));
                            collection = (dynamic)batimentMapping;
                        }

                        if (type.Name == "EspaceVertMap")
                        {
                            EspaceVertMap espaceVertMapping = new EspaceVertMap();
                            espaceVertMapping.Map((Action<EntityMappingConfiguration<EspaceVert>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(2).HasColumnType("int4")));
                            collection = (dynamic)espaceVertMapping;
                        }

                        if (type.Name == "VoirieMap")
                        {
                            VoirieMap dataMapping = new VoirieMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<Voirie>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(4).HasColumnType("int4")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "VehiculeMap")
                        {
                            VehiculeMap vehiculeMap = new VehiculeMap();
                            vehiculeMap.Map((Action<EntityMappingConfiguration<Vehicule>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(8).HasColumnType("int4")));
                            collection = (dynamic)vehiculeMap;
                        }
                        if (type.Name == "SiteMap")
                        {
                            SiteMap siteMap = new SiteMap();
                            siteMap.Map((Action<EntityMappingConfiguration<Site>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(512).HasColumnType("int4")));
                            collection = (dynamic)siteMap;
                        }

                        if (type.Name == "ElementDeclaratifMap")
                        {
                            ElementDeclaratifMap dataMapping = new ElementDeclaratifMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<ElementDeclaratif>>)(m => m.Requires("code_type_ed").HasValue<int>(1).HasColumnType("int4")));
                            collection = (dynamic)dataMapping;
                        }
                        if (type.Name == "ElementDeclaratifPatrimoineMap")
                        {
                            ElementDeclaratifPatrimoineMap dataMapping = new ElementDeclaratifPatrimoineMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<ElementDeclaratifPatrimoine>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(16).HasColumnType("int4")));
                            collection = (dynamic)dataMapping;
                        }
                        if (type.Name == "GroupeElementsMap")
                        {
                            GroupeElementsMap dataMapping = new GroupeElementsMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<GroupeElements>>)(m => m.Requires("code_type_ed").HasValue<int>(2).HasColumnType("int4")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "GroupeModelesElementMap")
                        {
                            GroupeModelesElementMap dataMapping = new GroupeModelesElementMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<GroupeModelesElement>>)(m => m.Requires("code_type_ed").HasValue<int>(3).HasColumnType("int4")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "ModeleElementMap")
                        {
                            ModeleElementMap dataMapping = new ModeleElementMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<ModeleElement>>)(m => m.Requires("code_type_ed").HasValue<int>(0).HasColumnType("int4")));
                            collection = (dynamic)dataMapping;
                        }
                        if (type.Name == "HabillementMap")
                        {
                            HabillementMap dataMapping = new HabillementMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<Habillement>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(32).HasColumnType("int4")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "MaterielMap")
                        {
                            MaterielMap dataMapping = new MaterielMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<Materiel>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(128).HasColumnType("int4")));
                            collection = (dynamic)dataMapping;
                        }

                        if (type.Name == "OutillageMap")
                        {
                            OutillageMap dataMapping = new OutillageMap();
                            dataMapping.Map((Action<EntityMappingConfiguration<Outillage>>)(m => m.Requires("code_type_patrimoine").HasValue<int>(64).HasColumnType("int4")));
                            collection = (dynamic)dataMapping;
                        }
                    }
                    // Only BaseEntityTypeConfiguration subclasses carry the three code properties
                    // read below. These are read dynamically, so a map type lacking them would
                    // fail at run time.
                    if (!flag && type.IsSubclassOfGeneric(typeof(BaseEntityTypeConfiguration<>)))
                    {
                        // A code equal to the enum default means "not numbered", so no entry is
                        // made. A type with no entry then makes GetCodeSequence throw when one of
                        // its entities is added.
                        if (collection.CodeSequence != default(CodeSequence))
                            PrimaryKeys.Add(this.GetEntityType(type), collection.CodeSequence);
                        // Each key is the entity type given by GetEntityType, so two map classes
                        // for the same entity would make Add throw on a duplicate key.
                        if (collection.CodeNumerotation != default(CodeNumerotation))
                            Numbers.Add(this.GetEntityType(type), collection.CodeNumerotation);
                        if (collection.TypeNumerotationExterne != default(TypeNumerotationExterne))
                            NumerosExternes.Add(this.GetEntityType(type), collection.TypeNumerotationExterne);
                    }
                    // Registers either the reflected instance or the discriminator-configured
                    // replacement. Dynamic dispatch picks the Add overload for entity or complex
                    // type configurations.
                    modelBuilder.Configurations.Add(collection);
                }
            }
        }

        /// <summary>
        /// Gets the name of the table.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>The upper-case name of the table</returns>
        private string GetTableName(Type type)
        {
            // Returns the simple CLR type name upper-cased, for example "Batiment" becomes
            // "BATIMENT", with no namespace and no mapping lookup.
            return type.Name.ToUpper();
        }

        /// <summary>
        /// Sets the Timestamp property with the given value.
        /// </summary>
        /// <param name="entity">The entity to be updated.</param>
        /// <param name="currentDateTime">The value to be set as TimeStamp.</param>
        private void SetTimeStampValue(object entity, DateTime currentDateTime)
        {
            // Going through SqlDateTime rounds the value to the precision a SQL Server datetime
            // column holds, so the value in memory matches what gets stored. It throws if the date
            // is outside the SqlDateTime range. Entities that are not TimeStampedEntity are left
            // unchanged.
            if (entity is TimeStampedEntity timeStampedEntity)
                timeStampedEntity.TimeStamp = new SqlDateTime(currentDateTime).Value;
        }

        /// <summary>
        /// Gets the corresponding code sequence from the dictionary of entity types and code squences.
        /// </summary>
        /// <param name="type">The type of the key</param>
        /// <returns>The corresponding code sequence.</returns>
        private CodeSequence GetCodeSequence(Type type)
        {
            // Looks up the code for the type itself and then for each base type while the type
            // still derives from Entity, so a subclass with no entry of its own takes its base
            // class's code.
            CodeSequence result = default(CodeSequence);
            // The loop stops either on the first dictionary hit or once the type is Entity itself
            // or no longer derives from it. After a failed TryGetValue, result holds the default.
            while (type.IsSubclassOf(typeof(Entity)) && !PrimaryKeys.TryGetValue(type, out result))
                type = type.BaseType;
            // The default code counts as "not found", so the caller gets KeyNotFoundException
            // rather than a meaningless sequence value.
            if (result != default(CodeSequence))
                return result;
            throw new KeyNotFoundException();
        }

        /// <summary>
        /// Lazily creates one child scope and resolves a second context from it, at most once per
        /// SaveChanges. The ref parameters hand both objects back to the caller, whose finally
        /// block disposes them. Later calls reuse the same context.
        /// </summary>
        private IDalrozoDbContext GetSequencesDbContext(
          ref IServiceScope serviceScope,
          ref IDalrozoDbContext sequencesDbContext)
        {
            if (sequencesDbContext == null)
            {
                serviceScope = this.ServiceProvider.CreateScope();
                sequencesDbContext = serviceScope.ServiceProvider.GetService<IDalrozoDbContext>();
            }
            return sequencesDbContext;
        }

        /// <summary>
        /// Finds the Numerotation row whose key is the enum's integer value and changes it in this
        /// context, so the change is written by the next SaveChanges. A change of month or year
        /// restarts the counter at 1. For example, a row at month 3 with DernierNumero 7 called in
        /// month 4 gets DernierNumero 1, while a call in month 3 gives 8. The returned text is
        /// whatever Numerotation.ToString produces.
        /// </summary>
        private string GetNumerotation(CodeNumerotation codeNumerotation)
        {
            Numerotation p = this.Set<Numerotation>().Find( new object[] { (int)codeNumerotation });
            DateTime now = this.GetCurrentDateTime();
            if ((now.Year != p.Annee) || (now.Month != p.Mois))
            {
                p.Mois = now.Month;
                p.Annee = now.Year;
                p.DernierNumero = 1;
            }
            else
                p.DernierNumero += 1;
            return p.ToString();
        }


        #endregion

        #region Public methods

        /// <summary>
        /// Saves all changes made in this context to the underlying database.
        /// </summary>
        /// <returns>
        /// The number of state entries written to the underlying database.
        /// </returns>
        public override int SaveChanges()
        {
            // Captures the time once so every entity stamped or numbered in this save shares the
            // same currentDateTime.
            ObjectContext objectContext = this.ObjectContext;
            DateTime currentDateTime = this.GetCurrentDateTime();
            IEnumerable<DbEntityEntry> dbEntityEntries = this.ChangeTracker.Entries();
            // Detection is switched off while Ids, numbers and timestamps are assigned below, and
            // switched back on in the finally block even if a numbering call throws.
            this.AutoDetectChangesEnabled = false;
            IServiceScope serviceScope = (IServiceScope)null;
            IDalrozoDbContext sequencesDbContext = (IDalrozoDbContext)null;
            try
            {
                foreach (DbEntityEntry dbEntityEntry in dbEntityEntries)
                {
                    switch (dbEntityEntry.State)
                    {
                        // Added entities get, in this order, an Id from their sequence code, a
                        // Numero if they are NumberEntity, an external patrimony number if they
                        // are Equipement, and a timestamp.
                        case System.Data.Entity.EntityState.Added:
                            // ObjectContext.GetObjectType maps an EF proxy type back to the mapped
                            // entity type so that the dictionary lookups find it.
                            Entity entity1 = dbEntityEntry.Entity as Entity;
                            if (entity1 != null)
                                entity1.Id = this.SequencingService.GetNextNumber(GetSequencesDbContext(ref serviceScope, ref sequencesDbContext), (Int32)this.GetCodeSequence(ObjectContext.GetObjectType((Type)entity1.GetType())), currentDateTime);
                            NumberEntity entity2 = dbEntityEntry.Entity as NumberEntity;
                            // The Numbers indexer throws KeyNotFoundException for a NumberEntity
                            // type with no registered numbering code. There is no base-type
                            // fallback as in GetCodeSequence.
                            if (entity2 != null)
                                entity2.Numero = this.NumberingService.GetNextNumber(GetSequencesDbContext(ref serviceScope, ref sequencesDbContext), (Int32)DbContext.Numbers[ObjectContext.GetObjectType(entity1.GetType())], currentDateTime);
                            // An external number is assigned only when the type has a registered
                            // external code and the service confirms that numbering exists for it;
                            // otherwise NumeroPatrimoine1 is left as it is.
                            Equipement equipement = dbEntityEntry.Entity as Equipement;
                            if (equipement != null)
                            {
                                IDalrozoDbContext dalrozoDbContext = GetSequencesDbContext(ref serviceScope, ref sequencesDbContext);
                                DbContext.NumerosExternes.TryGetValue(ObjectContext.GetObjectType((Type)entity1.GetType()), out TypeNumerotationExterne typeNumerotationExterne);
                                // The Equipement is cast to Patrimoine, so every Equipement type
                                // reaching here must derive from Patrimoine. The nature label is
                                // passed as null when NaturePatrimoine is not set.
                                if (dalrozoDbContext != null && typeNumerotationExterne != default(TypeNumerotationExterne) && this.NumerotationExterneService.DoesNumerotationExterneExist(dalrozoDbContext, (short)typeNumerotationExterne))
                                    ((Patrimoine)equipement).NumeroPatrimoine1 = this.NumerotationExterneService.GetNextNumber(GetSequencesDbContext(ref serviceScope, ref sequencesDbContext), (short)DbContext.NumerosExternes[ObjectContext.GetObjectType(entity1.GetType())], currentDateTime, ((Patrimoine)equipement).NaturePatrimoine?.Libelle);
                            }
                            if (dbEntityEntry.Entity is TimeStampedEntity)
                            {
                                this.SetTimeStampValue(dbEntityEntry.Entity, currentDateTime);
                                continue;
                            }
                            continue;
                        // Modified entities only get a new timestamp. Deleted and Unchanged
                        // entries pass through untouched.
                        case System.Data.Entity.EntityState.Modified:
                            if (dbEntityEntry.Entity is TimeStampedEntity)
                            {
                                this.SetTimeStampValue(dbEntityEntry.Entity, currentDateTime);
                                continue;
                            }
                            continue;
                        default:
                            continue;
                    }
                }
            }
            finally
            {
                // Restores detection and disposes the numbering context before its scope, whether
                // or not assignment succeeded.
                this.AutoDetectChangesEnabled = true;
                sequencesDbContext?.Dispose();
                serviceScope?.Dispose();
            }
            // Validation runs after numbering, so generated Ids and numbers are in place when the
            // rules are checked.
            if (this.Configuration.ValidateOnSaveEnabled)
            {
                IEnumerable<DbEntityValidationResult> validationErrors = this.GetValidationErrors();
                if (validationErrors.Any<DbEntityValidationResult>())
                {
                    // The flag puts a newline between messages but not before the first one, so
                    // two errors "A" and "B" give "A" newline "B". All errors from all entities
                    // are gathered into one exception.
                    bool flag = true;
                    string message = string.Empty;
                    foreach (DbEntityValidationResult validationResult in validationErrors)
                    {
                        foreach (DbValidationError validationError in validationResult.ValidationErrors)
                        {
                            if (!flag)
                                message += Environment.NewLine;
                            message += validationError.ErrorMessage;
                            if (flag)
                                flag = false;
                        }
                    }
                    throw new DbEntityValidationException(message, validationErrors);
                }
            }
            // num1 holds the number of entries written; num2 counts concurrency failures across
            // attempts.
            int num1 = 0;
            int num2 = 0;
            bool flag1;
            do
            {
                flag1 = false;
                try
                {
                    // SaveOptions.None leaves the tracked state as it is, so changes are accepted
                    // explicitly after the loop only when something was written.
                    num1 = objectContext.SaveChanges(SaveOptions.None);
                }
                catch (DbUpdateConcurrencyException ex)
                {
                    // Store wins: the single conflicting entry is reloaded from the database
                    // before the retry. Single throws if the exception carries any other number of
                    // entries.
                    flag1 = true;
                    ex.Entries.Single<DbEntityEntry>().Reload();
                    ++num2;
                    // The count reaches 4 on the fourth failed attempt and the exception is
                    // rethrown, so there are at most four attempts. The loop bound of 5 is never
                    // reached first.
                    if (num2 == 4)
                        throw;
                }
                catch (OptimisticConcurrencyException ex)
                {
                    ObjectStateEntry objectStateEntry = ex.StateEntries.FirstOrDefault<ObjectStateEntry>();
                    // Client wins: the first conflicting entity is refreshed while keeping its
                    // local values, except Sequence rows, which are retried without refresh.
                    if (objectStateEntry != null && objectStateEntry.Entity != null && !(objectStateEntry.Entity is Sequence))
                        objectContext.Refresh(RefreshMode.ClientWins, objectStateEntry.Entity);
                    flag1 = true;
                    ++num2;
                    if (num2 == 4)
                        throw new DbConcurrencyException(ex.Message, ex);
                }
                catch (Exception ex)
                {
                    // Any other exception ends the loop at once with no retry.
                    throw ex;
                }
            }
            while (flag1 && num2 < 5);
            // Changes are accepted only after a write of at least one entry; if nothing was
            // written, the tracked state stays as it is.
            if (num1 > 0)
                objectContext.AcceptAllChanges();
            return num1;
        }

        /// <summary>
        /// Update the given entity.
        /// </summary>
        public override E Update<E>(E entity)
        {
            // After the base update, the tracked original TimeStamp is set to the value carried by
            // the passed entity. The stored timestamp is therefore compared with what the caller
            // last read, not with any value loaded into this context earlier. The property name is
            // taken from the t => t.TimeStamp expression.
            entity = base.Update<E>(entity);
            if (entity is TimeStampedEntity timeStampedEntity)
                this.Entry<E>(entity).OriginalValues[timeStampedEntity.GetPropertyName<TimeStampedEntity, DateTime>((Expression<Func<TimeStampedEntity, DateTime>>)(t => t.TimeStamp))] = (object)timeStampedEntity.TimeStamp;
            return entity;
        }

        /// <summary>
        /// Mark the given entity as Deleted.
        /// </summary>
        public override E Delete<E>(E entity)
        {
            // Patrimoine entities are never removed: they are flagged Archivage, marked Modified
            // and routed through Update, which also fixes the original timestamp. All other types
            // use the base delete.
            if (entity is Patrimoine patrimoine)
            {
                patrimoine.Archivage = true;
                this.Entry<E>(entity).State = System.Data.Entity.EntityState.Modified;
                return this.Update<E>(entity);
            }
            return base.Delete<E>(entity);
        }

        #endregion
    }
}
