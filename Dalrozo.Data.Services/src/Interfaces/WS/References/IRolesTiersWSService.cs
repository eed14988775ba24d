using Dalrozo.Data.Models.Ressources;
using System.Linq;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    /// <summary>
	/// Interface du service des Rôles du tiers pour les web services
	/// </summary>
	public interface IRolesTiersWSService : IService<RoleTiersWS>
    {
        /// <summary>
        /// Retourne les éléments référentiels selon les différents filtres passés
        /// </summary>
        IQueryable<RoleTiersWS> GetByCriteres(int? categorieId, int? typeTiersId, int? typePatrimoineId, string libelle);
    }
}
