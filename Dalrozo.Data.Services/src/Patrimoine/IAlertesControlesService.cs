using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
	/// Interface du service des alertes de contrôles
	/// </summary>
	public interface IAlertesControlesService : IService
    {
        /// <summary>
        /// Retourne la liste des contrôles pour un utilisateur
        /// </summary>
        /// <returns></returns>
        System.Linq.IQueryable<Controle> GetControles(TypePatrimoine typePatrimoine, int utilisateurId);
    }
}
