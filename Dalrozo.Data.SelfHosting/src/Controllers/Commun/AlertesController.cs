namespace Dalrozo.Data.SelfHosting.Controllers.Commun
{
    using System.Net.Http;
    using System.Threading.Tasks;
    using System.Web.Http;
    using Dalrozo.Data.Services.Commun;

    /// <summary>
    /// Contrôleur Web sans OData pour les <see cref="IAlertesService">alertes</see>.
    /// </summary>
    public class AlertesController : DalrozoApiController<IAlertesService>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="AlertesController"/>.
        /// </summary>
        /// <param name="service">Le service métier des <see cref="IAlertesService"/>.</param>
        /// <param name="context">Le <see cref="IContext"/> d'accès aux données.</param>
        public AlertesController(IContext context, IAlertesService service)
            : base(context, service)
        {
            // Ajouté pour permettre l'initialisation de la classe à partir de l'UI.
        }

        /// <summary>
        /// Permet d'envoyer les alertes par courriel.
        /// </summary>
        [HttpGet]
        [License(Bypass = true)]
        public async Task SendMails()
        {
            // Unlike the observer alerts controller, no SaveChanges follows here, so any
            // persistence must happen inside the service.
            await this.Service.SendMails();
        }
    }
}
