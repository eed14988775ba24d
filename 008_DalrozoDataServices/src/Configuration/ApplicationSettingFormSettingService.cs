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

        /// <summary>
        /// Returns the tracked, deferred set; callers add filters before it executes.
        /// </summary>
        public IQueryable<ApplicationSettingFormSetting> GetData()
        {
            return Set<ApplicationSettingFormSetting>();
        }

        public ApplicationSettingFormSetting Get(ParametreConfigApplication applicationSettingId)
        {
            // Both sides are cast to int so the enum parameter compares against the stored id;
            // null is returned when no row matches.
            var data = GetData().Where(x => (int)x.ApplicationSettingId == (int)applicationSettingId).FirstOrDefault();
            return data;
        }
    }
}
