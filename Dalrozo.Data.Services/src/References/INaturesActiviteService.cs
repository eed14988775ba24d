using Dalrozo.Data.Models;
using Dalrozo.Data.Models.References;
using System.Linq;

namespace Dalrozo.Data.Services.References
{
    /// <summary>
    /// Interface du service de la table NatureActivite.
    /// </summary>
    public partial interface INaturesActiviteService : IService<NatureActivite>
    {
        /// <summary>
        /// Récupère les natures d'activité à partir de l'ID parent NatureActiviteId et du numéro donnés en paramètres.
        /// </summary>
        /// <param name="natureActivitePereId"></param>
        /// <param name="numero"></param>
        /// <param name="libelleComplet"></param>
        /// <returns></returns>
        IQueryable<NatureActivite> GetByCriteres(int? natureActivitePereId, string numero, string libelleComplet);
    }
}
