using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table NaturePatrimoine.
    /// </summary>
    public partial interface INaturePatrimoineService : IService<NaturePatrimoine>
    { 
        /// <summary>
        /// Retrouve les naturePatrimoines à partir des critères transmis en paramètre.
        /// </summary>
        /// <param name="naturePatrimoinePereId"></param>
        /// <param name="typePatrimoineId"></param>
        /// <param name="libelleComplet"></param>
        /// <returns></returns>
        IQueryable<NaturePatrimoine> GetByCriteres(int? naturePatrimoinePereId, int? typePatrimoineId, string libelleComplet);
    }
}
