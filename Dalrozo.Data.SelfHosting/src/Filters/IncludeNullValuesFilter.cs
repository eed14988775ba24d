using Dalrozo.Data.SelfHosting.Handlers;
using System.Web.Http.Filters;
using Newtonsoft.Json;

namespace Dalrozo.Data.SelfHosting.Filters
{
    public class IncludeNullValuesFilter : ActionFilterAttribute
    {
 
        /// <summary>
        /// This changes the configuration-wide JSON formatter, so later responses also include
        /// nulls until another filter sets it back.
        /// </summary>
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)   
        {
            ((System.Net.Http.Formatting.BaseJsonMediaTypeFormatter)(actionExecutedContext.ActionContext.ControllerContext.Configuration.Formatters.JsonFormatter)).SerializerSettings.NullValueHandling = NullValueHandling.Include;
            base.OnActionExecuted(actionExecutedContext);
        }
    }
}
