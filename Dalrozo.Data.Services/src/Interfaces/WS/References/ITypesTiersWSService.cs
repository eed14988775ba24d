using Dalrozo.Data.Models.Ressources;
using System.Linq;

namespace Dalrozo.Data.Services.Interfaces.WS.References
{
    /// <summary>
	/// Interface du service des types de tiers des WS
	/// </summary>
	public interface ITypesTiersWSService : IService<TypeTiersWS>
    {

        /// <summary>
        /// Retourne l'élément dont le libellé correspond au libellé passé en paramètre
        /// </summary>
        /// <param name="libelle"></param>
        /// <returns></returns>
        IQueryable<TypeTiersWS> GetByLibelle(string libelle);

    }
}
