using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Services.Configuration;
using System.Linq;
using System.Linq.Expressions;
using System.Collections.Generic;

namespace Dalrozo.Data.Services.ParcAuto
{
	/// <summary>
	/// Interface du service des véhicules
	/// </summary>
	public interface IVehiculesService : IService<Vehicule>, ISupportUtilisateursService
    {
        /// <summary>
        /// Retourne la liste des véhicules
        /// </summary>
        /// <param name="utilitaire">Filtre pour n'avoir que les utilitaires</param>
        /// <returns></returns>
        IQueryable<Vehicule> GetVehicules(bool? utilitaire, bool eagerLoading = false);
        /// <summary>
        /// Retourne la liste des ids des véhicules
        /// </summary>
        /// <param name="utilitaire">Filtre pour n'avoir que les utilitaires</param>
        /// <returns></returns>
        IEnumerable<int> GetVehiculesIds(bool? utilitaire = null);

        /// <summary>
        /// Met à jour la date d'autorisation infractions à la date du jour
        /// </summary>
        /// <param name="veh"></param>
        void SetAutorise(Vehicule veh);
        /// <summary>
        /// Récupère la liste des véhicules filtré par liste d'Id pour le web API
        /// </summary>
        List<Vehicule> GetVehiculesForDalrozoDb(List<int> vehIds);
    }

}
