/*
 * Turns an exception thrown by an action into the response: 409 Conflict for a
 * DbConcurrencyException or a subtype of it, 500 otherwise, with the root cause's message from
 * GetBaseException as a plain-text body.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Web.Http.Filters;

namespace Dalrozo.Data.SelfHosting.Filters
{
    /// <summary>
    /// Implements exception handling for Web Api calls
    /// </summary>
    public class ExceptionHandlingAttribute : ExceptionFilterAttribute
    {
        public override void OnException(HttpActionExecutedContext context)
        {           
            context.Response = context.Request.CreateResponse(context.Exception is DbConcurrencyException ? HttpStatusCode.Conflict : HttpStatusCode.InternalServerError);
            context.Response.Content = (new StringContent(context.Exception.GetBaseException().Message));
        }

    }
}
