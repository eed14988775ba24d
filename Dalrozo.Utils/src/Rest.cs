using System;
using System.IO;
using System.Net;
using System.Net.Security;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Net.Http;
using System.Threading.Tasks;
using System.Threading;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Utils
{
    /// <summary>
    /// Outils REST
    /// </summary>
    public static class Rest
    {
        #region Constantes
        /// <summary>
        /// Type de contenu par défaut
        /// </summary>
        public const string DEFAULT_CONTENT_TYPE = "application/x-www-form-urlencoded";
        #endregion        

        /// <summary>
        /// Recupere le certificat à partir du Thumprint
        /// </summary>
        /// <param name="thumbprintcertificat"></param>
        /// <returns></returns>
        public static X509Certificate GetCertificate(string thumbprintcertificat)
        {
            if (thumbprintcertificat == null || thumbprintcertificat.Length == 0)
                return null;
            X509Store store = new X509Store(StoreLocation.CurrentUser);
            store.Open(OpenFlags.ReadOnly);
            X509Certificate2Collection certs = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprintcertificat, true);
            if (certs.Count == 1)
                return certs[0];
            store.Close();
            store = new X509Store(StoreLocation.LocalMachine);
            store.Open(OpenFlags.ReadOnly);
            certs = store.Certificates.Find(X509FindType.FindByThumbprint, thumbprintcertificat, true);
            if (certs.Count == 1)
                return certs[0];
            store.Close();
            return null;
        }


        static Rest()
        {
            ServicePointManager.ServerCertificateValidationCallback = (RemoteCertificateValidationCallback)Delegate.Combine(ServicePointManager.ServerCertificateValidationCallback, new RemoteCertificateValidationCallback(ValidateServerCertificate));

        }



        public static bool ValidateServerCertificate(object sender,
            X509Certificate certificate, X509Chain chain,
            SslPolicyErrors sslPolicyErrors)
        {


            // Si l'on n'a pas d'erreurs, alors tout va bien
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;

            // Un nom d'hôte qui ne correspond pas au certificat est toujours refusé
            if ((sslPolicyErrors & SslPolicyErrors.RemoteCertificateNameMismatch) != 0)
                return false;

            // Par défaut on construit une nouvelle chaine de certification pour
            // notre certificat et on y ajoute notre propre CA
            var newCertificate = new X509Chain();

            // On active le mode offline, cela indique que l'on a pas besoin de controller
            // si le certificat a été revoqué
            newCertificate.ChainPolicy.RevocationMode = X509RevocationMode.NoCheck;

            // Hack car ne semble pas marcher si je met directement certificate dans Build()
            X509Certificate2 temp_cert = new X509Certificate2(certificate);

            // Ajoute notre propre CA à la chaine 
            X509Certificate2 smartStoreCert = new X509Certificate2(UtilsResources.rootCA);
            newCertificate.ChainPolicy.ExtraStore.Add(smartStoreCert);

            // Transforme le certificat
            newCertificate.Build(temp_cert);

            bool valid = true;
            if ((newCertificate.ChainStatus.Length != 1)
                || (newCertificate.ChainStatus.First().Status != X509ChainStatusFlags.UntrustedRoot)
                || (!(newCertificate.ChainPolicy.ExtraStore.Contains(newCertificate.ChainElements[newCertificate.ChainElements.Count - 1].Certificate))))
                valid = false;

            return valid;
        }


        /// <summary>
        /// Creation d'une requete Web
        /// Ajoute le Basic Header automatiquement
        /// </summary>
        /// <param name="uriString"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="method"></param>
        /// <returns></returns>
        public static WebRequest CreateWebRequest(string uriString, string username = null, string password = null, string thumbprintcertificat = null,
            HttpMethod httpMethod = null, string method = null, string contentType = DEFAULT_CONTENT_TYPE, params KeyValuePair<string, object>[] headers)
            {
       
            HttpWebRequest webRequest = (HttpWebRequest)WebRequest.Create(uriString);
      
            X509Certificate certificat = GetCertificate(thumbprintcertificat);
            if (certificat != null)
                webRequest.ClientCertificates.Add(certificat);

            if (method == null)
                method = (httpMethod ?? HttpMethod.Get).ToString().ToUpper();

            webRequest.Method = method;
            // Ajoute le Basic Header si nécessaire
            if (!string.IsNullOrEmpty(username))
                webRequest.Headers.Add("Authorization", string.Format("Basic {0}", Convert.ToBase64String(Encoding.UTF8.GetBytes(string.Format("{0}:{1}", username, password ?? string.Empty)))));
            
            if (headers != null)
                foreach (KeyValuePair<string, object> header in headers)
                    webRequest.Headers.Add(header.Key, header.Value?.ToString());
            
            if (method == "POST" || method == "PUT" || method == "PATCH")
                webRequest.ContentType = contentType;
            webRequest.Proxy = WebServicesUtility.GetWebProxy(webRequest.RequestUri);
            return webRequest;
        }
        /// <summary>
        /// Retourne le contenu string d'un WebResponse
        /// </summary>
        /// <param name="response"></param>
        /// <returns></returns>
        public static string GetString(HttpWebResponse response)
        {
            if (response != null)
                using (Stream stream = response.GetResponseStream())
                    if (stream != null)
                        using (StreamReader reader = new StreamReader(stream, string.IsNullOrWhiteSpace(response.CharacterSet) ? Encoding.UTF8 : Encoding.GetEncoding(response.CharacterSet)))
                            return reader.ReadToEnd();
            return null;
        }
        /// <summary>
        /// Validation du code de retour de la reponse
        /// Retourne une Exception si invalide
        /// </summary>
        /// <param name="webResponse"></param>
        internal static void EnsureSuccessStatusCode(WebResponse webResponse)
        {
            HttpWebResponse response = (HttpWebResponse)webResponse;
            int statusCode = (int)response.StatusCode;
            if (statusCode < 200 || statusCode >= 300)
                throw new Exception(UtilsResources.Erreur + " : " + (response.StatusDescription ?? string.Empty) + Environment.NewLine + (Rest.GetString(response) ?? string.Empty));
        }
        /// <summary>
        /// Retourne le contenu d'un WebResponse. si en eerreur, retourne aussi son contenu.
        /// </summary>
        /// <param name="webResponse"></param>
        /// <returns></returns>
        public static string CheckResponse(WebResponse webResponse)
        {
            EnsureSuccessStatusCode(webResponse);
            return GetString((HttpWebResponse)webResponse);
        }

        /// <summary>
        /// Appel du WS et retour de la chaine de reponse
        /// </summary>
        /// <param name="uriString"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="thumbprintcertificat"></param>
        /// <param name="method"></param>
        /// <param name="contentType"></param>
        /// <param name="headers"></param>
        /// <returns></returns>
        public static string GetResponse(string uriString, string username = null, string password = null, string thumbprintcertificat = null,
            HttpMethod method = null, string contentType = DEFAULT_CONTENT_TYPE, params KeyValuePair<string, object>[] headers)
        {
            using (WebResponse webResponse = CreateWebRequest(uriString, username, password, thumbprintcertificat, method, null, contentType, headers).GetResponse())
                return CheckResponse(webResponse);
        }

        /// <summary>
        /// Appel du WS et retour de la chaine de reponse et du cookie de session
        /// </summary>
        /// <param name="jsessionId"></param>
        /// <param name="uriString"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="thumbprintcertificat"></param>
        /// <param name="method"></param>
        /// <param name="contentType"></param>
        /// <param name="headers"></param>
        /// <returns></returns>
        public static string GetResponseWithJsessionId(ref string jsessionId, string uriString, string username = null, string password = null, string thumbprintcertificat = null,
            HttpMethod method = null, string contentType = DEFAULT_CONTENT_TYPE, params KeyValuePair<string, object>[] headers)
        {
            var request = CreateWebRequest(uriString, username, password, thumbprintcertificat, method, null, contentType, headers);
            
            if (jsessionId.Length > 0 && jsessionId.Contains("JSESSIONID"))
            {
                request.Headers.Add(HttpRequestHeader.Cookie, jsessionId);
            }

            using (WebResponse webResponse = request.GetResponse())
            {
                if (webResponse.Headers != null)
                {
                    try
                    {
                        string dd = webResponse.Headers["Set-Cookie"];
                        if (dd != null && dd.ToUpper().Contains("JSESSIONID"))
                        {
                            jsessionId = dd;
                        }
                    }
                    catch
                    {
                        jsessionId = "";
                    }
                }
                return CheckResponse(webResponse);
            }
        }


        /// <summary>
        /// Appel du WS et creer un fichier sur le disque
        /// </summary>
        /// <param name="path"></param>
        /// <param name="uriString"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="thumbprintcertificat"></param>
        /// <param name="method"></param>
        /// <param name="contentType"></param>
        /// <param name="headers"></param>
        public static void GetResponseSteam(string path, string uriString, string username = null, string password = null, string thumbprintcertificat = null,
            HttpMethod method = null, string contentType = DEFAULT_CONTENT_TYPE, params KeyValuePair<string, object>[] headers)
        {
            using (var responseStream = CreateWebRequest(uriString, username, password, thumbprintcertificat, method, null, contentType, headers).GetResponse().GetResponseStream())
            {
                MemoryStream ms = new MemoryStream(65536);
                Byte[] read = new Byte[4096];
                int res;
                while ((res = responseStream.Read(read, 0, read.Length)) > 0)
                {
                    ms.Write(read, 0, res);
                }

                using (var fileStream = File.Create(path))
                {
                    ms.WriteTo(fileStream);
                }
            }

        }


        /// <summary>
        /// Appel du WS en mode analytique &lt;host&gt;/api?&lt;params&gt;
        /// </summary>
        /// <param name="uriString"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="parametres"></param>
        /// <returns></returns>
        public static string GetResponseAnalytique(string uriString, string username = null, string password = null, string thumbprintcertificat = null, HttpMethod method = null,
            string parametres = null, string contentType = DEFAULT_CONTENT_TYPE, params KeyValuePair<string, object>[] headers)
        {
            WebRequest request = CreateWebRequest(uriString, username, password, thumbprintcertificat, method ?? HttpMethod.Post, null, contentType, headers);

            using (StreamWriter writer = new StreamWriter(request.GetRequestStream()))
            {
                writer.Write(parametres);
                writer.Flush();
            }
            using (WebResponse webResponse = request.GetResponse())
                return CheckResponse(webResponse);
        }


        private static HttpClient CreateHttpClient(string uriString, string username = null, string password = null, TimeSpan? timeout = null,
            params KeyValuePair<string, object>[] headers)
        {
            var handler = new HttpClientHandler();
            if (!string.IsNullOrEmpty(username))
                handler.Credentials = new NetworkCredential(username, password ?? string.Empty);
            IWebProxy proxy = WebServicesUtility.GetWebProxy(new Uri(uriString));
            if (proxy != null)
            {
                handler.Proxy = proxy;
                handler.UseProxy = true;
            }
            HttpClient httpClient = new HttpClient(handler);
            if (timeout.HasValue)
                httpClient.Timeout = timeout.Value;
            if (headers != null)
                foreach (KeyValuePair<string, object> header in headers)
                    httpClient.DefaultRequestHeaders.Add(header.Key, header.Value?.ToString());
            return httpClient;
        }

        /// <summary>
        /// Stream de l'appel du WS en mode methode locale 
        /// </summary>
        /// <param name="uriString"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="method"></param>
        /// <param name="httpContent"></param>
        /// <returns></returns>
        public static async Task<Stream> GetContentStreamAsync(string uriString, string username = null, string password = null, HttpMethod method = null, HttpContent httpContent = null,
            CancellationToken? cancellationToken = null, TimeSpan? timeout = null, params KeyValuePair<string, object>[] headers)
        {
            HttpClient httpClient = CreateHttpClient(uriString, username, password, timeout, headers);
            var requestMessage = new HttpRequestMessage(method ?? HttpMethod.Get, uriString) { Content = httpContent };
            HttpResponseMessage response = cancellationToken.HasValue
                ? await httpClient.SendAsync(requestMessage, cancellationToken.GetValueOrDefault())
                : await httpClient.SendAsync(requestMessage);
            response.EnsureSuccessStatusCode();
            return await response.Content.ReadAsStreamAsync();
        }


        /// <summary>
        /// Appel du WS en mode methode locale 
        /// </summary>
        /// <param name="uriString"></param>
        /// <param name="username"></param>
        /// <param name="password"></param>
        /// <param name="method"></param>
        /// <param name="httpContent"></param>
        /// <returns></returns>
        public static async Task<string> SendAsync(string uriString, string username = null, string password = null, HttpMethod method = null, HttpContent httpContent = null,
            CancellationToken? cancellationToken = null, TimeSpan? timeout = null, params KeyValuePair<string, object>[] headers)
        {
            HttpClient httpClient = CreateHttpClient(uriString, username, password, timeout, headers);
            var requestMessage = new HttpRequestMessage(method ?? HttpMethod.Get, uriString) { Content = httpContent };
            HttpResponseMessage response = cancellationToken.HasValue
                ? await httpClient.SendAsync(requestMessage, cancellationToken.GetValueOrDefault())
                : await httpClient.SendAsync(requestMessage);
            using (response)
            {
                string content = await response.Content.ReadAsStringAsync();
                if (response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.NoContent)
                    return content;
                throw new WebException(UtilsResources.Erreur + " : " + (response.ReasonPhrase ?? string.Empty) + Environment.NewLine + (content ?? string.Empty))
                { Data = { { "Content", content } } };
            }
        }
    }
}
