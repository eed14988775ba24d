/*
 * Reads the migration history without change tracking and returns the greatest MigrationId it
 * holds.
 */
#region Usings
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity;
using System.Linq;
#endregion

namespace Dalrozo.Data.Services.Configuration
{
    public class HistoriqueMigrationsService : ServiceBaseClass<HistoriqueMigrations>, IHistoriqueMigrationsService
    {
        #region Constructors
        public HistoriqueMigrationsService(IDbContext dbContext) : base(dbContext) { }
        #endregion

        #region Methods
        public string GetLastMigrationsId()
        {
            // Max runs in the database, so the order comes from the database's string comparison
            // and not from numbers.
            return Set().AsNoTracking().Max(mh => mh.MigrationId);
        }
        #endregion
    }
}
