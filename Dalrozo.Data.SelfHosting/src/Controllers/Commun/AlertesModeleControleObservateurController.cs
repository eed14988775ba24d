namespace Dalrozo.Data.SelfHosting.Controllers.Commun
{
    using Dalrozo.Data.Services.Commun;
    using Dalrozo.Data.Services.Patrimoine;
    using System.Net.Http;
    using System.Web.Http;

    /// <summary>
    /// Contrôleur Web sans OData pour les <see cref="IAlertesModeleControleObservateurService">alertes</see>.
    /// </summary>
    [License(Bypass = true)]
    public class AlertesModeleControleObservateurController : DalrozoApiController<IAlertesModeleControleObservateurService>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="AlertesModeleControleObservateurController"/>.
        /// </summary>
        /// <param name="service">Le service métier des <see cref="IAlertesModeleControleObservateurService"/>.</param>
        /// <param name="context">Le <see cref="IContext"/> d'accès aux données.</param>
        public AlertesModeleControleObservateurController(IContext context, IAlertesModeleControleObservateurService service)
            : base(context, service)
        {
            // Ajouté pour permettre l'initialisation de la classe à partir de l'UI.
        }

        /// <summary>
        /// Permet d'envoyer les alertes par courriel.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        public void SendMails()
        {
            // The changes made while sending are persisted only by the following SaveChanges; if
            // sending throws, nothing is saved.
            this.Service.SendMails();
            Context.SaveChanges();
        }
    }
}
