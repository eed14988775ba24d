using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service des alertes envoyées aux observateurs de modèle de Controles
    /// </summary>
    public interface IAlertesModeleControleObservateurService : IService

    {
        /// <summary>
        /// Envoie les alertes par mail aux observateurs
        /// </summary>
        void SendMails();
       
        /// <summary>
        /// Retourne la liste des infos pour logger les contrôles donnant lieu à un envoie d'alerte pour un utilisateur
        /// </summary>
        /// <returns></returns>
        IQueryable<RoleTiersAlerteControleLog> GetControles();
    }
}
