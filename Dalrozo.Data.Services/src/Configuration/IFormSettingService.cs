/*
 * Declares how a FormSetting is obtained from an ApplicationSettingFormSetting entry.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Utils;

namespace Dalrozo.Data.Services.Configuration
{
    public interface IFormSettingService : IService
    {
        FormSetting Get(ApplicationSettingFormSetting applicationSettingFormSetting);
    }
}
