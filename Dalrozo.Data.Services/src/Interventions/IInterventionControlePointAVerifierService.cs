using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;

namespace Dalrozo.Data.Services.Interventions
{

	/// <summary>
	/// Interface du service des points à vérifier d'une intervention contrôle
	/// </summary>
	public interface IInterventionControlePointAVerifierService : IService<InterventionControlePointAVerifier>
    {
        /// <summary>
        /// Récupère les points à vérifier d'une intervention controle pour le web API DalrozoDB
        /// </summary>
        List<InterventionControlePointAVerifierDTO> GetInterventionControlePointsAVerifierForDalrozoDb(InterventionControleDalrozoDb[] listIc);
    }
}
