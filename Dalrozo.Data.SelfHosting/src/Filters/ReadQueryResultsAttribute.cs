using System.Collections;
using System.Linq;
using System.Net.Http;
using System.Web.Http.Filters;
using Microsoft.AspNet.OData;

namespace Dalrozo.Data.SelfHosting.Filters
{
    /// <summary>
    /// Reads a query that an action returns to the end before the response is written. The
    /// formatter would otherwise read it while serialising, and the related rows that lazy loading
    /// reads meanwhile would need a second command on the open connection, which PostgreSQL does
    /// not allow. The value stays a query (over the rows read), so its declared type still holds.
    /// OData controllers are left out: their query options apply to the query itself.
    /// </summary>
    public class ReadQueryResultsAttribute : ActionFilterAttribute
    {
        public override void OnActionExecuted(HttpActionExecutedContext actionExecutedContext)
        {
            if (actionExecutedContext.Response?.Content is ObjectContent content && content.Value is IQueryable query
                && !(query is EnumerableQuery) && !(actionExecutedContext.ActionContext.ControllerContext.Controller is ODataController))
            {
                var rows = typeof(Enumerable).GetMethod(nameof(Enumerable.ToList)).MakeGenericMethod(query.ElementType).Invoke(null, new object[] { query });
                content.Value = Queryable.AsQueryable((IEnumerable)rows);
            }
            base.OnActionExecuted(actionExecutedContext);
        }
    }
}
