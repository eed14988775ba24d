using Dalrozo.Data.SelfHosting.Handlers;
using System.Web.Http.Filters;
using Newtonsoft.Json;

namespace Dalrozo.Data.SelfHosting.Filters
{
    public class IncludeNullValuesFilter : ActionFilterAttribute
    {
 
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)   
        {
            UseOwnFormatter(actionExecutedContext, NullValueHandling.Include);
            base.OnActionExecuted(actionExecutedContext);
        }

        /// <summary>
        /// Gives the response its own JSON formatter, with the configured date format and the given
        /// null handling. The shared formatter is left alone, as other requests serialize with it at
        /// the same time.
        /// </summary>
        internal static void UseOwnFormatter(HttpActionExecutedContext actionExecutedContext, NullValueHandling nullValueHandling)
        {
            var content = actionExecutedContext.Response?.Content as System.Net.Http.ObjectContent;
            if (content?.Formatter is System.Net.Http.Formatting.JsonMediaTypeFormatter json)
            {
                var formatter = new System.Net.Http.Formatting.JsonMediaTypeFormatter();
                formatter.SerializerSettings.DateFormatString = json.SerializerSettings.DateFormatString;
                formatter.SerializerSettings.NullValueHandling = nullValueHandling;
                actionExecutedContext.Response.Content = new System.Net.Http.ObjectContent(content.ObjectType, content.Value, formatter, content.Headers.ContentType);
            }
        }
    }
}
