namespace Dalrozo.Data.SelfHosting.Controllers.Commun
{
    using System;
    using System.Net;
    using System.Net.Http;
    using System.Web.Http;
    using Dalrozo.Data.Models.Commun;
    using Dalrozo.Data.Services.Commun;
    using Dalrozo.Data.Services.Configuration;

    /// <summary>
    /// Contrôleur permettant de construire et de télécharger la BD Mobile.
    /// </summary>
    public class DalrozoDbController : DalrozoApiController<IDalrozoDbService>
    {
        private IFilesService m_fileService;
        private IUtilisateursService m_utilisateursService;

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="DalrozoDbController"/>.
        /// </summary>
        /// <param name="context">Le <see cref="IContext"/> d'accès aux données.</param>
        /// <param name="service">Le <see cref="IDalrozoDbService"/> exposant les méthodes de gestion de la BD Mobile Dalrozo.</param>
        /// <param name="fileService">Le <see cref="IFilesService"/> exposant les méthodes de transfert de fichiers.</param>
        /// <param name="utilisateursService">Le <see cref="IUtilisateursService"/> exposant les méthodes de gestion des utilisateurs.</param>
        public DalrozoDbController(IContext context, IDalrozoDbService service, IFilesService fileService, IUtilisateursService utilisateursService)
            : base(context, service)
        {
            m_fileService = fileService;
            m_utilisateursService = utilisateursService;
        }

        /// <summary>
        /// Construit la BD Mobile Dalrozo et transfère le fichier vers mobile.
        /// </summary>
        /// <param name="deviceId">L'identifiant du périphérique mobile.</param>
        [HttpGet]
        [ActionName("GetDalrozoDb")]
        public HttpResponseMessage GetDalrozoDb(string deviceId)
        {
            // Kept outside the try so the success path after the catch can still use the built
            // file name.
            string filename = null;
            // One identifier ties every log entry of this download to the x-downloadid header and
            // to the later confirmation call.
            var downloadId = Guid.NewGuid();
            try
            {
                // The request is logged before the build, so a failed build still leaves a trace
                // under the same identifier.
                AddMobileLog(Context, MobileLogStatus.Info, MobileLogEntityType.DalrozoDb, Strings.DemandeTelechargementBaseDonnees, downloadId.ToString(), m_utilisateursService);
                filename = Service.GetDatabase(m_utilisateursService.GetConnectedUserId(), deviceId);
                // An empty or blank name means the build produced no file; it is reported as a
                // server error rather than left to the file service's not-found answer.
                if (string.IsNullOrWhiteSpace(filename))
                {
                    AddMobileLog(Context, MobileLogStatus.Error, MobileLogEntityType.DalrozoDb, Strings.EchecConstructionBaseDonnees, downloadId.ToString(), m_utilisateursService);
                    throw new HttpResponseException( new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent(Strings.FichierInexistant) });
                }
            }
            catch (Exception e)
            {
                // This catch also receives the exception thrown just above, so an empty file name
                // is logged twice as a build failure and its message text is replaced.
                AddMobileLog(Context, MobileLogStatus.Error, MobileLogEntityType.DalrozoDb, Strings.EchecConstructionBaseDonnees, downloadId.ToString(), m_utilisateursService);
                throw new HttpResponseException(new HttpResponseMessage(HttpStatusCode.InternalServerError) { Content = new StringContent(e.Message + " " + e.InnerException?.Message) });
            }

            // Logged only once the build succeeded; whether the client receives the whole file is
            // known only through ConfirmDbDownload.
            AddMobileLog(Context, MobileLogStatus.Info, MobileLogEntityType.DalrozoDb, Strings.SuccesConstructionBaseDonnees, downloadId.ToString(), m_utilisateursService);
            return m_fileService.GetDalrozoDb(base.Request, filename, downloadId);
        }

        /// <summary>
        /// Action appelée depuis Mobile afin de confirmer le succès ou l'échec du téléchargement de la BD Mobile..
        /// </summary>
        /// <param name="ok">Indique si le téléchargement s'est terminé avec succès ou non.</param>
        [HttpGet]
        [ActionName("ConfirmDbDownload")]
        public HttpResponseMessage ConfirmDbDownload(string downloadId, bool ok)
        {
            try
            {
                // The client reports the outcome itself; the server only records it under the
                // download identifier it sent.
                if (ok)
                {
                    AddMobileLog(Context, MobileLogStatus.Info, MobileLogEntityType.DalrozoDb, Strings.SuccesTelechargementBaseDonnees, downloadId.ToString(), m_utilisateursService);
                }
                else
                {
                    AddMobileLog(Context, MobileLogStatus.Error, MobileLogEntityType.DalrozoDb, Strings.EchecTelechargementBaseDonnees, downloadId.ToString(), m_utilisateursService);
                }

                return new HttpResponseMessage(HttpStatusCode.OK);
            }
            catch (Exception e)
            {
                // A logging failure is returned as a 500 with the exception message as reason
                // phrase instead of being thrown.
                return new HttpResponseMessage(HttpStatusCode.InternalServerError) { ReasonPhrase = e.Message };
            }
        }
    }
}
