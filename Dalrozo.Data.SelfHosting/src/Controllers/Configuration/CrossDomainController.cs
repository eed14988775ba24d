using System;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Configuration
{
    /// <summary>
    /// Class of crossdomain controller
    /// </summary>
    [License(Bypass = true)]
    public class CrossDomainController : ApiController
    {
        /// <summary>
        /// The _cross domain file
        /// </summary>
        private static string _crossDomainFile = null;

        /// <summary>
        /// Gets the crossdomain file.
        /// </summary>
        /// <value>
        /// The crossdomain file.
        /// </value>
        private static string CrossdomainFile
        {
            get
            {
                // The file is read once, on the first request, and kept for the life of the
                // process. Edits made to crossdomain.xml after that are not picked up until a
                // restart. The null check is not locked, so two first requests at the same time
                // may each read the file. A missing file throws on every request, because nothing
                // is cached.
                if (_crossDomainFile == null)
                {
                    // Combined rather than appended: the base directory may lack its trailing
                    // separator (it does in some Mono hosts).
                    _crossDomainFile = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "crossdomain.xml"), Encoding.UTF8);
                }

                return _crossDomainFile;
            }
        }

        // GET api/<controller>
        /// <summary>
        /// Access point for reading the crossdomain file.
        /// </summary>
        /// <returns>The resulting HTTP response message containing the crossdomain file.</returns>
        public HttpResponseMessage Get()
        {
            var resp = new HttpResponseMessage();
            resp.Content = new StringContent(CrossdomainFile);
            // This content type is the one that cross-domain policy clients expect. With the
            // default text/plain, strict clients may reject the policy.
            resp.Content.Headers.ContentType = new MediaTypeHeaderValue("text/x-cross-domain-policy");
            return resp;
        }
    }
}
