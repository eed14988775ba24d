/*
 * Authenticates each Web API request before passing it to the inner handler. Requests to
 * /crossdomain.xml, or to paths starting with /swagger, pass straight through. For other requests
 * it resolves IUtilisateursService from the request's dependency scope. If that service has no
 * principal yet, it reads the Basic Authorization header, sets a principal and checks the
 * credentials through Connect or ConnectDalrozoCB. It then rejects blocked accounts and records
 * device details from the User-Agent and custom headers. Every rejection ends the request with a
 * 401 built by StartNewUnauthorizedTask.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Security.Principal;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Web.Http;
using System.Web.Http.Dependencies;

namespace Dalrozo.Data.SelfHosting.Handlers
{
    using System.Diagnostics.CodeAnalysis;

    /// <summary>
    /// Authorisation de base 
    /// </summary>
    public class BasicAuthMessageHandler : DelegatingHandler
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        public BasicAuthMessageHandler()
        {
        }

        /// <summary>
        /// Envoi l'information HTTP
        /// </summary>
        /// <param name="request">Message HTTP</param>
        /// <param name="cancellationToken">Demande d'annulation</param>
        /// <returns></returns>
        protected override Task<HttpResponseMessage> SendAsync(HttpRequestMessage request,
            CancellationToken cancellationToken)
        {
            // LocalPath excludes the query string, so "/swagger/ui/index?x=1" is tested as
            // "/swagger/ui/index".
            var url = request.RequestUri.LocalPath;
            if (!string.IsNullOrWhiteSpace(url))
            {
                // Upper-casing makes both tests case-insensitive: "/Swagger/docs" becomes
                // "/SWAGGER/DOCS" and passes.
                var urlUpper = url.ToUpperInvariant();
                if (urlUpper == "/CROSSDOMAIN.XML" || urlUpper.StartsWith("/SWAGGER"))
                {
                    return base.SendAsync(request, cancellationToken);
                }
            }

            // Both services below come from this per-request scope, so the principal and
            // MobileInformation set here are stored on the instance that scope returns.
            var dependencyScope = request.GetDependencyScope();

            
            var serviceUtilisateur = (IUtilisateursService) dependencyScope.GetService(typeof(IUtilisateursService));
            // When the service already holds a principal, authentication and device capture are
            // skipped entirely.
            if (serviceUtilisateur.CurrentPrincipal == null)
            {
                // A missing or non-Basic header is refused, except on the two exact,
                // case-sensitive paths below. Those paths continue anonymously and still reach the
                // device capture further down.
                if (request.Headers.Authorization == null || request.Headers.Authorization.Scheme != "Basic")
                {
                    //Pour autoriser la consultation de la version minimum avant de se connecter
                    if (request.RequestUri.AbsolutePath.ToString() != "/api/Licence/GetLicence" && request.RequestUri.AbsolutePath.ToString() != "/api/ParametresServeurOffline/CurrentVersion")
                        return StartNewUnauthorizedTask(cancellationToken, Strings.AucuneInformationDAuthentificationTrouvee);
                }
                else
                {
                    // Le suppose basic autz
                    var arr = Encoding.UTF8.GetString(Convert.FromBase64String(request.Headers.Authorization.Parameter));
                    // The split is at the first colon, so "jean:a:b" gives username "jean" and
                    // password "a:b".
                    var usernameSeparator = arr.IndexOf(':');
                    var username = arr.Substring(0, usernameSeparator);
                    var identity = new GenericIdentity(username, "Basic");
                    var password = arr.Substring(usernameSeparator + 1);


                    // The principal has the Basic identity and an empty role list.
                    serviceUtilisateur.CurrentPrincipal = new GenericPrincipal(identity, new string[0]);
                    // Only clients whose first user-agent product is named exactly DalrozoCB go
                    // through ConnectDalrozoCB. All others use Connect.
                    if (request.Headers.UserAgent?.FirstOrDefault()?.Product.Name == "DalrozoCB")
                    {
                        // Both branches handle false the same way: a 401 carrying the
                        // invalid-credentials reason phrase.
                        var isConnected = serviceUtilisateur.ConnectDalrozoCB(username, password);
                        if (isConnected == false)
                            return StartNewUnauthorizedTask(cancellationToken, Strings.NomDUtilisateurOuMotDePasseInvalide);
                    }
                    else
                    {
                        var isConnected = serviceUtilisateur.Connect(username, password);
                        if (isConnected == false)
                            return StartNewUnauthorizedTask(cancellationToken, Strings.NomDUtilisateurOuMotDePasseInvalide);

                    }

                    var serviceConfigurationUtilisateur = (IConfigurationUtilisateurService)dependencyScope.GetService(typeof(IConfigurationUtilisateurService));
                    // The blocked-account flag is read for every login. It is checked only after a
                    // successful connect.
                    var compteBloque = serviceConfigurationUtilisateur.GetValue<bool?>(ParametreConfigUtilisateur.Compte_bloque);
                    // Only an explicit true blocks the account. Null, meaning no value, or false
                    // lets the login continue.
                    if (compteBloque == true)
                        return StartNewUnauthorizedTask(cancellationToken, Strings.CompteUtilisateurBloque);
                }


                // Any User-Agent header causes a fresh MobileInformation object to replace the
                // previous one.
                if (request.Headers.UserAgent != null)
                {
                    serviceUtilisateur.MobileInformation = new MobileInformation();
                    string userAgent = request.Headers.UserAgent.ToString();
                    if (!String.IsNullOrEmpty(userAgent))
                    {
                        // AppVersion is the text between the first and second '/'. For example
                        // "DalrozoCB/1.4" gives "1.4", and "DalrozoCB/1.4 Android/11" gives "1.4
                        // Android".
                        var userAgentSplit = userAgent.Split('/');
                        // With no '/' in the header, AppVersion is left unset.
                        if (userAgentSplit.Length > 1)
                        {
                            serviceUtilisateur.MobileInformation.AppVersion = userAgentSplit[1];
                        }

                        IEnumerable<string> valueHeader;
                        // Each custom header is optional. When a header is repeated, only its
                        // first value is kept, and absent headers leave their field unset.
                        if (request.Headers.TryGetValues("Manufacturer", out valueHeader))
                        {
                            serviceUtilisateur.MobileInformation.Manufacturer = valueHeader.FirstOrDefault();
                        }
                        if (request.Headers.TryGetValues("Model", out valueHeader))
                        {
                            serviceUtilisateur.MobileInformation.Model = valueHeader.FirstOrDefault();
                        }
                        if (request.Headers.TryGetValues("SDK", out valueHeader))
                        {
                            serviceUtilisateur.MobileInformation.SDKVersion = valueHeader.FirstOrDefault();
                        }
                        if (request.Headers.TryGetValues("Version", out valueHeader))
                        {
                            serviceUtilisateur.MobileInformation.VersionRelease = valueHeader.FirstOrDefault();
                        }
                        if (request.Headers.TryGetValues("DeviceId", out valueHeader))
                        {
                            serviceUtilisateur.MobileInformation.DeviceId = valueHeader.FirstOrDefault();
                        }
                    }
                }

            }
            // Reached by newly authenticated requests, requests whose service already had a
            // principal, and anonymous requests to the two exempt paths.
            return base.SendAsync(request, cancellationToken);
        }

        /// <summary>
        /// The WWW-Authenticate challenge names realm DalrozoWeb with UTF-8 charset, asking the
        /// client to resend Basic credentials.
        /// </summary>
        private HttpResponseMessage GetUnauthorizedResponseMessage(string reasonPhrase)
        {
            return new HttpResponseMessage(HttpStatusCode.Unauthorized)
            {
                ReasonPhrase = reasonPhrase,
                Headers = { WwwAuthenticate = { new AuthenticationHeaderValue("Basic", "realm=\"DalrozoWeb\", charset=\"UTF-8\"") } }
            };
        }

        /// <summary>
        /// The 401 is wrapped in a task started on the default scheduler. If the token is already
        /// cancelled, the returned task is cancelled and no response is built.
        /// </summary>
        private Task<HttpResponseMessage> StartNewUnauthorizedTask(CancellationToken cancellationToken,
            string reasonPhrase)
        {
            return Task<HttpResponseMessage>.Factory.StartNew(
                () => { return GetUnauthorizedResponseMessage(reasonPhrase); }, cancellationToken);
        }
    }
}
