using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.DTOs.Interventions;
using System.Linq;
using System.Collections.Generic;

namespace Dalrozo.Data.Services.Interventions
{
	/// <summary>
	/// Interface du service des interventions contrôles
	/// </summary>
	public interface IInterventionControleService : IService<InterventionControle>
    {
        /// <summary>
        /// Retourne la liste des intervention contrôles pour l'application mobile
        /// </summary>
        /// <returns></returns>
        IQueryable<InterventionControle> GetInterventionControleLightList();

        /// <summary>
        /// Retourne une intervention par son id pour la synchronisation mobile
        /// </summary>
        /// <param name="id">L'id</param>
        /// <returns></returns>
        InterventionControle GetInterventionControleLightById(int id);

        /// <summary>
        /// Retourne la liste des intevention contrôle par critères de recherche
        /// </summary>
        /// <param name="interventionPatrimoineId">Id de l'intervention patrimoine</param>
        /// <param name="interventionId">Id de l'intervention</param>
        /// <param name="tacheId">Id de la tache</param>
        /// <param name="patrimoineId">Id du patrimoine</param>
        /// <param name="modeleControleId">Id du mdele de contrôle</param>
        /// <returns></returns>

        IQueryable<InterventionControle> GetByCriteres(int? interventionPatrimoineId,
                                                        int? interventionId,
                                                        int? tacheId,
                                                        int? patrimoineId,
                                                        int? modeleControleId);

        /// <summary>
        /// Builds the array that
        /// IInterventionControlePointAVerifierService.GetInterventionControlePointsAVerifierForDalrozoDb
        /// takes as input, so the points to verify are fetched from this result. It returns an
        /// array rather than a query.
        /// </summary>
        InterventionControleDalrozoDb[] GetInterventionControlesForDalrozoDb(List<InterventionPatrimoine> listIpa, List<int> paIds);
        /// <summary>
        /// Returns the number of the work order linked to the given intervention control, as a
        /// display string.
        /// </summary>
        string GetNumeroBonAssocie(InterventionControle entity);
        /// <summary>
        /// Returns the label of the patrimoine linked to the given intervention control, as a
        /// display string.
        /// </summary>
        string GetLibellePatrimoineAssocie(InterventionControle entity);
    }
}
