using Dalrozo.Data.Models.Magasins;
using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
	/// <summary>
	/// Interface de service de magasins
	/// </summary>
	public interface IMagasinsService : IService<Magasin>
    {
        /// <summary>
        /// Retourne la liste des magasins
        /// </summary>
        /// <returns></returns>
        IQueryable<Magasin> GetMagasins();
    }


}
