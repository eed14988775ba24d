using System.Linq;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.OpenData
{
    /// <summary>
	/// Interface du service de Patrimoine (OpenData)
	/// </summary>
	public interface IEquipementService : IService<Models.Patrimoine.Patrimoine>
    {
        /// <summary>
        /// Retourne les équipements éligibles aux données ouvertes : Actif + Aucun type spécifié (patrimoine)
        /// </summary>
        /// <returns></returns>
        IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineActif();

        /// <summary>
        /// Retourne les équipements éligibles aux données ouvertes : Actif + un seul type spécifié (Bati, Mobilier ou Véhicule)
        /// </summary>
        /// <returns></returns>
        IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineActif(TypePatrimoine? type);

        /// <summary>
        /// Retourne les équipements éligibles aux données ouvertes selon : Actif + un seul type spécifié (Bati, Mobilier ou Véhicule)
        /// + Propriété key (id, codeSIG ou numFiness) du patrimoine
        /// </summary>
        /// <returns></returns>
        IQueryable<Models.Patrimoine.Patrimoine> GetPatrimoineActif(TypePatrimoine? type, string key);
    }
}
