using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
	/// <summary>
	/// Interface du service des alertes de stock minimum
	/// </summary>
	public interface IAlertesStocksMiniService : IService
	{
		/// <summary>
		/// Retourne la liste des alertes pour un utilisateur
		/// </summary>
		/// <returns></returns>
		System.Linq.IQueryable<AlertesStocksMiniService.Alerte> GetAlertes(int utilisateurId);
	}
}
