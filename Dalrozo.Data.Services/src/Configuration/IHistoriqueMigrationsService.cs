/*
 * Declares one lookup returning the id of the last migration as a string.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IHistoriqueMigrationsService : IServiceBaseClass<HistoriqueMigrations>
    {
        string GetLastMigrationsId();
    }
}
