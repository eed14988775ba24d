using Dalrozo.Data.Models.Baux;

namespace Dalrozo.Data.Services.Contrats
{
    /// <summary>
	/// Interface du service des alertes de contrats de location
	/// </summary>
	public interface IAlertesContratsLocationService : IService
	{
        /// <summary>
        /// Retourne la liste des alertes pour un utilisateur
        /// </summary>
        /// <returns></returns>
        System.Linq.IQueryable<Bail> GetAlertes(int utilisateurId);
    }
}
