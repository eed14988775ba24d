/*
 * After an action runs, gives a JSON response its own formatter that leaves out null properties.
 */
using Dalrozo.Data.SelfHosting.Handlers;
using System.Web.Http.Filters;
using Newtonsoft.Json;

namespace Dalrozo.Data.SelfHosting.Filters
{
    public class IgnoreNullValuesFilter : ActionFilterAttribute
    {
 
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            // Responses that are missing or not JSON are left unchanged.
            IncludeNullValuesFilter.UseOwnFormatter(actionExecutedContext, NullValueHandling.Ignore);
            base.OnActionExecuted(actionExecutedContext);
        }
    }
}
