using Dalrozo.Data.Models.Contrats;

namespace Dalrozo.Data.Services.Contrats
{
    /// <summary>
	/// Interface du service des alertes de contrats
	/// </summary>
	public interface IAlertesContratsService : IService
	{
        /// <summary>
        /// Retourne la liste des alertes pour un utilisateur
        /// </summary>
        /// <returns></returns>
        System.Linq.IQueryable<Contrat> GetAlertes(int utilisateurId);
    }
}
