using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
	/// Interface du service des alertes de lots
	/// </summary>
	public interface IAlertesLotsService : IService
	{
        /// <summary>
        /// Retourne la liste des alertes pour un utilisateur
        /// </summary>
        /// <returns></returns>
        System.Linq.IQueryable<ArticleLot> GetAlertes(int utilisateurId);
    }
}
