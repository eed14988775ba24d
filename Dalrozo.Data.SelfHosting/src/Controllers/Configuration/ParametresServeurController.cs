namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    using System;
    using System.Diagnostics;
    using System.Net;
    using System.Net.Http;
    using System.Reflection;
    using System.Web.Http;
    using Dalrozo.Data.SelfHosting.Filters;
    using Dalrozo.Data.Services.Configuration;

    /// <summary>
    /// Client parameters controller
    /// </summary>
    public class ParametresServeurController : DalrozoApiController<IParametresServeurService>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ParametresServeurController" /> class.
        /// </summary>
        /// <param name="context">The context.</param>
        public ParametresServeurController(IContext context, IParametresServeurService service)
            : base(context, service)
        {
        }

        /// <summary>
        /// Retrieve the current server date from server.
        /// </summary>
        /// <returns>The current server datetime that uses a different structure if it's posted in XML or not.</returns>
        [ActionName("CurrentDate")]
        public HttpResponseMessage GetServerDate()
        {
            // The date is wrapped in o<DateTime> so the negotiated serializer, XML in particular,
            // gets an object instead of a bare DateTime. CurrentDateTime returns the same value
            // unwrapped.
            return Request.CreateResponse(HttpStatusCode.OK, new o<DateTime>(Service.GetCurrentDate()));
        }

        /// <summary>
        /// Retrieve the current server date from server.
        /// </summary>
        /// <returns>The current server datetime.</returns>
        [ActionName("CurrentDateTime")]
        public DateTime Get()
        {
            // This is the same date as CurrentDate, returned directly without the wrapper.
            return Service.GetCurrentDate();
        }

        /// <summary>
        /// Gets the version number.
        /// </summary>
        /// <returns>The version.</returns>
        [ActionName("CurrentVersion")]
        [License(Bypass = true)]
        public string GetVersionNumber()
        {
            // This reads the same file version as the offline controller, so the two
            // CurrentVersion actions always agree. License is bypassed here only.
            FileVersionInfo info = FileVersionInfo.GetVersionInfo(Assembly.GetExecutingAssembly().Location);
            return info.FileVersion;
        }
    }
}
