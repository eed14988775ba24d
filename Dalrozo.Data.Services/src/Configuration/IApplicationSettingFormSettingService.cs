/*
 * Declares access to ApplicationSettingFormSetting: GetData returns a query, and Get returns one
 * entry keyed by a ParametreConfigApplication value.
 */
using System.Linq;
using System.Linq.Expressions;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IApplicationSettingFormSettingService : IService
    {
        IQueryable<ApplicationSettingFormSetting> GetData();

        ApplicationSettingFormSetting Get(ParametreConfigApplication applicationSettingId);
    }
}
