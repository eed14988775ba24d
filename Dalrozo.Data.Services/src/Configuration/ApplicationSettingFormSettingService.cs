/*
 * Reads ApplicationSettingFormSetting rows from the shared context: GetData returns the whole set
 * as a deferred, unfiltered query, and Get builds on it, returning the first row whose
 * ApplicationSettingId equals the given ParametreConfigApplication value.
 */
using Dalrozo.Data.Models.Configuration;
using System.Linq;

namespace Dalrozo.Data.Services.Configuration
{
    public class ApplicationSettingFormSettingService : Service, IApplicationSettingFormSettingService
    {
        public ApplicationSettingFormSettingService(IDbContext dbContext) 
            : base(dbContext)
        {
        }

        public IQueryable<ApplicationSettingFormSetting> GetData()
        {
            return Set<ApplicationSettingFormSetting>();
        }

        public ApplicationSettingFormSetting Get(ParametreConfigApplication applicationSettingId)
        {
            // null is returned when no row matches.
            return GetData().Where(x => x.ApplicationSettingId == applicationSettingId).FirstOrDefault();
        }
    }
}
