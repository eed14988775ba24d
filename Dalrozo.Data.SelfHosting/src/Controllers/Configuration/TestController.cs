namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    using System;
    using System.Linq;
    using System.Net;
    using System.Net.Http;
    using System.Net.Http.Headers;
    using System.Web.Http;

    using Dalrozo.Data.Services.Configuration;

    /// <summary>
    /// Test controller
    /// </summary>
    [License(Bypass = true)]
    public class TestController : DalrozoApiController<IUtilisateursService>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="TestController" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public TestController(IContext context, IUtilisateursService service)
            : base(context, service)
        {
        }

        /// <summary>
        /// Test the connection
        /// </summary>
        /// <returns>
        /// A 200 OK response - "OK" if everything went ok or 500 if an exception has been thrown.
        /// </returns>
        [HttpGet]
        [ActionName("Default")]
        public HttpResponseMessage Test()
        {
            var resp = new HttpResponseMessage();
            // The selected DateTime.Now is evaluated when the query is sent, so the call goes to
            // the data store and proves that the connection works. FirstOrDefault gives the
            // default DateTime when the users table is empty. Both pieces of text are HTML-encoded
            // before they are concatenated into the page, with WebUtility: under Mono, System.Web's
            // HttpUtility.HtmlEncode swaps in the web configuration, after which the appSettings
            // and connection strings of the program's own config file are no longer found.
            resp.Content = new StringContent("<!DOCTYPE html><html><body>" + WebUtility.HtmlEncode(Service.Queries().Select(l => DateTime.Now).FirstOrDefault().ToString()) + "</br>" + WebUtility.HtmlEncode(Strings.ConnexionOK) + "</body></html>");
            resp.Content.Headers.ContentType = new MediaTypeHeaderValue("text/html");

            return resp;
        }
    }
}
