/*
 * Rejects requests on version grounds before they reach the rest of the pipeline. A client whose
 * first User-Agent product is listed in Configuration.ClientVersionCollection must send at least
 * that minimum version. A DalrozoWebMinVersion header must not name a version above this
 * assembly's. A failed check returns a 500 response without calling the inner handler, and its
 * reason phrase is Strings.VotreApplicationNestAJour filled with a product name, the required
 * version and the current one; otherwise the request passes on.
 */
using System;
using System.Linq;
using System.Reflection;
using System.Net;
using System.Net.Http;
using System.Threading;
using System.Threading.Tasks;

namespace Dalrozo.Data.SelfHosting.Handlers
{
    public class VersioningHandler : DelegatingHandler
    {

        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request, CancellationToken cancellationToken)
        {
            if (request.Headers.UserAgent.Any())
            {
                var productInfoHeader = request.Headers.UserAgent.First();
                var productName = productInfoHeader.Product.Name;
                var productVersion = productInfoHeader.Product.Version;

                Version minVersion = null;
                if (Configuration.ClientVersionCollection.TryGetValue(productName, out minVersion))
                {
                    // The version must parse as a Version, since new Version throws otherwise. The
                    // comparison uses every part but the message shows only major.minor, so
                    // minimum 2.3.1 against client 2.3 is rejected with 2.3 shown for both.
                    var dtoVersion = new Version(productVersion);

                    if (dtoVersion < minVersion)
                        return StartVersionClientNotSupportedTask(cancellationToken, productName, $"{minVersion.Major}.{minVersion.Minor.ToString()}", $"{dtoVersion.Major}.{dtoVersion.Minor.ToString()}");
                }
            }

            // Names are matched with case-sensitive Equals; with no such header SingleOrDefault
            // yields a default pair whose Value is null, which skips the check.
            var versionServer = request
                .Headers
                .Where(i => i.Key.Equals("DalrozoWebMinVersion"))
                .SingleOrDefault()
                .Value;

            if (versionServer != null)
            {
                var assemblyVersion = this.GetType().Assembly.GetName().Version;
                assemblyVersion = new Version(assemblyVersion.Major, assemblyVersion.Minor, assemblyVersion.Build);
                // Only the header's first value is parsed.
                var minVersion = new Version(versionServer.First());
                if (minVersion > assemblyVersion)
                {
                    return StartVersionServerNotSupportedTask(cancellationToken, $"{minVersion.Major}.{minVersion.Minor.ToString()}.{minVersion.Build.ToString()}", $"{assemblyVersion.Major}.{assemblyVersion.Minor.ToString()}.{assemblyVersion.Build.ToString()}");
                }
            }
            return base.SendAsync(request, cancellationToken);
        }

        private Task<HttpResponseMessage> StartVersionClientNotSupportedTask(CancellationToken cancellationToken, string clientName, string minVersion, string currentVersion)
        {
            return Task.Factory.StartNew(() => new HttpResponseMessage(HttpStatusCode.InternalServerError) {
                ReasonPhrase = string.Format(Strings.VotreApplicationNestAJour, clientName, minVersion, currentVersion)
            },
            cancellationToken
            );
        }

        private Task<HttpResponseMessage> StartVersionServerNotSupportedTask(CancellationToken cancellationToken, string minVersion, string currentVersion)
        {
            // The product name shown is the executing assembly's AssemblyProduct value, not a
            // client name.
            return Task.Factory.StartNew(() => new HttpResponseMessage(HttpStatusCode.InternalServerError) {
                ReasonPhrase = string.Format(Strings.VotreApplicationNestAJour, ((AssemblyProductAttribute)Assembly.GetExecutingAssembly().GetCustomAttributes(typeof(AssemblyProductAttribute), false).First()).Product, minVersion, currentVersion)
            },
            cancellationToken
            );
        }
    }
}
