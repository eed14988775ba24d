using System;
using System.Configuration;
using Dalrozo.Data.QUARITO;

namespace QUARITO.Data
{
    /// <summary>
    /// Read-only context of the QUARITO referential, registered by the web host for ITPMDbContext
    /// and ITPMContext. Its settings come from the "QUARITOSettings" section, the one the
    /// synchronisation reads too: QUARITODATABASENAME names the connection string, and Schema the
    /// database schema of the QUARITO tables ("quarito" for db/quarito.sql); without Schema,
    /// DbContextBase falls back to the connection user's schema ("public" on PostgreSQL). The
    /// configurations of this assembly map the tables.
    /// </summary>
    public class DbContext : Dalrozo.Data.DbContextBase, ITPMDbContext, ITPMContext
    {
        /// <summary>
        /// Name-value section holding the settings of the QUARITO context.
        /// </summary>
        public const string SectionName = "QUARITOSettings";

        /// <summary>
        /// Setting whose value is the name of the connection string of the QUARITO referential.
        /// </summary>
        public const string DatabaseNameKey = "QUARITODATABASENAME";

        /// <param name="serviceProvider">Provider of the IObjectInitializer/IValidator of the
        /// entities (none for the QUARITO models); null stands for an empty one, since DbContextBase
        /// asks it for every entity it reads.</param>
        public DbContext(IServiceProvider serviceProvider)
            : base(serviceProvider ?? new NoServices(), DatabaseNameKey, CheckedSection())
        {
        }

        /// <summary>
        /// DbContextBase reads the section as a name-value collection and fails with a
        /// NullReferenceException when it is missing; this says which section is expected.
        /// </summary>
        private static string CheckedSection()
        {
            if (ConfigurationManager.GetSection(SectionName) == null)
                throw new ConfigurationErrorsException("The configuration section \"" + SectionName + "\" (System.Configuration.NameValueSectionHandler) of the QUARITO context is missing.");
            return SectionName;
        }

        private sealed class NoServices : IServiceProvider
        {
            public object GetService(Type serviceType) => null;
        }
    }
}
