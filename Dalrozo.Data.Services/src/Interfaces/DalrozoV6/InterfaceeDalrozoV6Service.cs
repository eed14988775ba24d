/*
 * Calls a remote web API whose base URL is the SITE_REMOTE application parameter, sending an
 * X-API-Key header on every request. Test and EvaluerPatrimoine go through GetResponse, which
 * builds "<base>/api/<method>" with Rest.CreateWebRequest, optionally writes a body and returns
 * the text from Rest.CheckResponse. EnvoyerEMailAsync instead posts multipart form data through
 * HttpClient. EvaluerPatrimoine and EnvoyerEMailAsync do nothing when SITE_REMOTE is blank and
 * return true whenever they finish without throwing.
 */
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.IO;
using System.Web;
using System.Net.Http.Formatting;
using System.Collections.Generic;
using System.Threading.Tasks;
using Dalrozo.Data;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Utils;

namespace Dalrozo.Data.Services.Interfaces.DalrozoV6 {

    public class InterfaceeDalrozoV6Service : Service, IInterfaceeDalrozoV6Service {
        private static readonly Guid _v5ClientId = new Guid("00000000-0000-0000-0000-000000000000");
        public static Guid V5_CLIENT_ID => _v5ClientId;

        private ILicence210Service m_licence210Service;
        private IConfigurationApplicationService m_configurationApplicationService;
        private IHistoriqueMigrationsService m_historiqueMigrationsService;

        public InterfaceeDalrozoV6Service(
        IDbContext dbContext,
        ILicence210Service licence210Service,
        IConfigurationApplicationService configurationApplicationService,
        IHistoriqueMigrationsService historiqueMigrationsService,
        IDalrozoWebLogManager logManager
        ) : base(dbContext) {
            m_licence210Service = licence210Service;
            m_configurationApplicationService = configurationApplicationService;
            m_historiqueMigrationsService = historiqueMigrationsService;
            // The logger is taken once from the log manager, so EnvoyerEMailAsync can report
            // failed sends.
            Log = logManager.Log;
        }

        private log4net.ILog Log { get; }

        /// <summary>
        /// The key is rebuilt for every request, so licence, configuration or migration changes
        /// apply at once. Example: client "A " and number " 12" give "A-12-&lt;remote
        /// key&gt;-&lt;last migration id&gt;" before encryption.
        /// </summary>
        private string GetApiKey() => new DalrozoEncrypter().Encrypt(String.Join("-", m_licence210Service.GetClient().Trim(), m_licence210Service.GetNumber().Trim(), m_configurationApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplicationsGeneriques.SITE_REMOTE_KEY).TextValue, m_historiqueMigrationsService.GetLastMigrationsId()));

        private string GetResponse(String method,
            string httpMethod = null,
            string url = null,
            string contentType = "application/x-www-form-urlencoded",
            string requestStream = null,
            bool keepAlive = false,
            int? timeout = null) {

            url = (url ?? m_configurationApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplicationsGeneriques.SITE_REMOTE).TextValue).Trim();
            var request = Rest.CreateWebRequest(url + (url.EndsWith("/") ? String.Empty : "/") + "api/" + method, null, null, null, null, httpMethod, contentType, new KeyValuePair<string, object>("X-API-Key", GetApiKey()));
            // The same value in milliseconds sets both the connection timeout and the read/write
            // timeout; the casts require the created request to be an HttpWebRequest.
            if (timeout != null) {
                ((HttpWebRequest)request).ReadWriteTimeout = (int)timeout;
                ((HttpWebRequest)request).Timeout = (int)timeout;
            }

            if (keepAlive) {
                ((HttpWebRequest)request).KeepAlive = true;
            }

            // The body is written only when it is non-empty, and it must be written before
            // GetResponse sends the request.
            if (!String.IsNullOrEmpty(requestStream)) {
                using (StreamWriter sw = new StreamWriter(request.GetRequestStream())) {
                    sw.Write(requestStream);
                    sw.Flush();
                    sw.Close();
                }
            }

            // The response is disposed once CheckResponse has produced its result. HttpWebRequest
            // throws a WebException on error statuses, and that exception reaches the caller.
            using (var httpWebResponse = request.GetResponse()) {
                return Rest.CheckResponse(httpWebResponse);
            }
        }

        /// <summary>
        /// Uses the given address instead of SITE_REMOTE. It is true only when the response text is
        /// non-empty; exceptions propagate.
        /// </summary>
        public bool Test(string V6Url) => !String.IsNullOrEmpty(GetResponse("Test", url: V6Url));

        public bool EvaluerPatrimoine(int patrimoineId) {
            if (!string.IsNullOrWhiteSpace(m_configurationApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplicationsGeneriques.SITE_REMOTE).TextValue)) {
                // Sends a PATCH with the id in the query string and discards the response text.
                GetResponse($"PatrimonyRating/EvaluatePatrimony?patrimonyId={patrimoineId}", "PATCH");
            }
            return true;
        }

        public async Task<bool> EnvoyerEMailAsync(string subject = default, string body = default, string senderEMail = default, string senderName = default, string recipientEMail = default, string recipientName = default, string cc = default, string bcc = default, bool? isBodyHtml = true, IEnumerable<string> filePaths = default) {
            if (!string.IsNullOrWhiteSpace(m_configurationApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplicationsGeneriques.SITE_REMOTE).TextValue)) {
                var url = m_configurationApplicationService.GetConfigurationApplicationParameter(ParametreConfigApplicationsGeneriques.SITE_REMOTE).TextValue.Trim();
                // Same slash normalization as GetResponse, repeated because this path uses
                // HttpClient instead of Rest.
                url += url.EndsWith("/") ? String.Empty : "/";
                url += "api/Emailing/SendEmail";

                using (var client = new HttpClient()) {
                    client.DefaultRequestHeaders.Add("X-API-Key", GetApiKey());
                    using (var content = new MultipartFormDataContent()) {
                        // Null or empty fields are left out of the form entirely rather than sent
                        // blank.
                        if (!String.IsNullOrEmpty(subject)) {
                            content.Add(new StringContent(subject), "Subject");
                        }

                        if (!String.IsNullOrEmpty(body)) {
                            content.Add(new StringContent(body), "Body");
                        }

                        if (!String.IsNullOrEmpty(senderEMail)) {
                            content.Add(new StringContent(senderEMail), "SenderEMail");
                        }

                        if (!String.IsNullOrEmpty(senderName)) {
                            content.Add(new StringContent(senderName), "SenderName");
                        }

                        if (!String.IsNullOrEmpty(recipientEMail)) {
                            content.Add(new StringContent(recipientEMail), "RecipientEMail");
                        }

                        if (!String.IsNullOrEmpty(recipientName)) {
                            content.Add(new StringContent(recipientName), "RecipientName");
                        }

                        if (!String.IsNullOrEmpty(cc)) {
                            content.Add(new StringContent(cc), "Cc");
                        }

                        if (!String.IsNullOrEmpty(bcc)) {
                            content.Add(new StringContent(bcc), "Bcc");
                        }

                        // IsBodyHtml is always sent, as the nullable bool's ToString (for example
                        // "True").
                        content.Add(new StringContent(isBodyHtml.ToString()), "IsBodyHtml");
                        if (filePaths != null) {
                            foreach (var filePath in filePaths) {
                                // Each file is read fully into memory. Its MIME type comes from
                                // the file extension, and it is sent as a "files" part under its
                                // bare file name.
                                var fileContent = new ByteArrayContent(File.ReadAllBytes(filePath));
                                fileContent.Headers.ContentType = new MediaTypeHeaderValue(MimeMapping.GetMimeMapping(filePath));
                                content.Add(fileContent, "files", Path.GetFileName(filePath));
                            }
                        }

                        // A non-success status is only logged and the method still returns true;
                        // exceptions from PostAsync or file reads propagate.
                        var response = await client.PostAsync(url, content);
                        if (!response.IsSuccessStatusCode)
                            Log.Error($"Envoi de mail via eDalrozo 6 : {response.StatusCode} - {response.ReasonPhrase}");
                    }
                }
            }
            return true;
        }
    }
}
