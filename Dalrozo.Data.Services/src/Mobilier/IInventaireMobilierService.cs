using Dalrozo.Data.Models.Mobilier;
using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Mobilier
{
    /// <summary>
	/// Interface du service des Inventaires de mobilier
	/// </summary>
	public interface IInventaireMobilierService : IService
    {
        /// <summary>
        /// Retourne la liste des Lignes des Bons d'inventaires de mobilier pour l'application mobile
        /// </summary>
        /// <returns></returns>
        IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoine(TypePatrimoine typePatrimoine = TypePatrimoine.Mobilier);

        /// <summary>
        /// Unlike GetPatrimoine, which defaults to Mobilier, this method has no default, so callers
        /// must always pass the patrimoine type.
        /// </summary>
        IQueryable<BonInventaireLigne> GetLignes(TypePatrimoine typePatrimoine);
    }
}
