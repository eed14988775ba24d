using Dalrozo.Data.SelfHosting.Handlers;
using System.Web.Http.Filters;
using Newtonsoft.Json;

namespace Dalrozo.Data.SelfHosting.Filters
{
    public class IgnoreNullValuesFilter : ActionFilterAttribute
    {
 
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            // The shared formatter is left alone, as other requests serialize with it at the same
            // time: the response gets its own formatter, with the configured date format.
            var content = actionExecutedContext.Response?.Content as System.Net.Http.ObjectContent;
            if (content?.Formatter is System.Net.Http.Formatting.JsonMediaTypeFormatter json)
            {
                var formatter = new System.Net.Http.Formatting.JsonMediaTypeFormatter();
                formatter.SerializerSettings.DateFormatString = json.SerializerSettings.DateFormatString;
                formatter.SerializerSettings.NullValueHandling = NullValueHandling.Ignore;
                actionExecutedContext.Response.Content = new System.Net.Http.ObjectContent(content.ObjectType, content.Value, formatter, content.Headers.ContentType);
            }
            base.OnActionExecuted(actionExecutedContext);
        }
    }
}
