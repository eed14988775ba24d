using Dalrozo.Data.Models.Ressources;
using System.Linq;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    /// <summary>
	/// Interface du service des catégorie du rôle Tiers des WS
	/// </summary>
	public interface ICategoriesRoleTiersWSService : IService<CategorieRoleTiersWS>
    {
        /// <summary>
        /// Retourne l'élément dont le libellé correspond au libellé passé en paramètre
        /// </summary>
        IQueryable<CategorieRoleTiersWS> GetByLibelle(string libelle);
    }
}
