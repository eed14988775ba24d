using Dalrozo.Data.Models.Licences;
using Dalrozo.Data.Services.Interfaces.QUARITO;
using log4net;
using System.Web.Http;

namespace Dalrozo.Data.SelfHosting.Controllers.Interfaces.QUARITO
{
    /// <summary>
    /// Controleur Web API QUARITO.
    /// </summary>
    [License("QUARITO")]
    public class QUARITOController : DalrozoApiController<ITPMService>
    {
        #region CONSTRUCTEURS

        /// <summary>
        /// Constructeur.
        /// </summary>
        /// <param name="context">Contexte DALROZO.</param>
        /// <param name="service">Service Web metier de récupération des données RH.</param>
        /// <param name="logManager">LogManager.</param>
        public QUARITOController(IContext context, ITPMService service, ITPMLogManager logManager) : base(context, service) 
        {
            // The logger comes from the injected log manager, so the sync messages go wherever
            // that manager's logger is configured, not to a logger named after this class.
            Log = logManager.Log;
        }

        #endregion CONSTRUCTEURS

        #region PROPRIETES

        private ILog Log { get; set; }

        #endregion PROPRIETES

        #region GET

        /// <summary>
        /// Synchronisation des Interlocuteurs AD avec les Tiers de l'DALROZO.
        /// </summary>
        [HttpGet]
        [ActionName("Default")]
        public void Synchronize()
        {
            // The start and end markers are written on both branches, so each call leaves a
            // bracketed block in the log even when nothing is done.
            Log.Info("-------------------- DEBUT --------------------");
            //Vérification ref QUARITO
            if (Service.IsReferentielUpdated())
            {
                Log.Info("Début des traitements.");
                // Synchronisation runs only when the reference check says the register is up to
                // date; otherwise no data is touched.
                Service.Synchronize();

                Log.Info("Début de la sauvegarde en base de données DALROZO.");

                // The first save must come before MAJCodeCompletTiers, so that step works on the
                // third parties already written by Synchronize.
                Context.SaveChanges();

                Service.MAJCodeCompletTiers();

                // A second save is needed because MAJCodeCompletTiers makes its own changes after
                // the first save; if it throws, the first save has already been committed.
                Context.SaveChanges();
                Log.Info("Fin de la sauvegarde en base de données DALROZO.");
            }
            else
            {
                // This branch does no processing and does not save, so the context is left
                // unchanged.
                Log.Info("Le référentiel n'est pas à jour, aucun traitement n'a été effectué.");
            }
            Log.Info("-------------------- FIN ----------------------");
        }

        #endregion GET
    }
}
