/*
 * Finds the FormSetting that an ApplicationSettingFormSetting row refers to. A row matches only
 * when its FormId, FormSettingId and FunctionId all equal the link's values; the first match is
 * returned, or null when none matches.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using System.Linq;

namespace Dalrozo.Data.Services.Configuration
{
    public class FormSettingService : Service, IFormSettingService
    {
        public FormSettingService(IDbContext dbContext) 
            : base(dbContext)
        {
        }

        public FormSetting Get(ApplicationSettingFormSetting applicationSettingFormSetting)
        {
            return Set<FormSetting>().Where(x => x.FormId == applicationSettingFormSetting.FormId && x.FormSettingId == applicationSettingFormSetting.FormSettingId &&
                                                 x.FunctionId == applicationSettingFormSetting.FunctionId).FirstOrDefault();
        }

    }
}
