using Dalrozo.Data.Models.Interventions;
using System.Collections.Generic;
using System.Linq;
using System;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
	/// Interface du service des bons de travaux
	/// </summary>
	public interface IBonsDeTravauxService : IService<BonDeTravaux>, IBonHeuresService, Configuration.ISupportUtilisateursService
    {
        /// <summary>
        /// Retourne la liste des bons de travaux non terminés
        /// </summary>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        /// <param name="eagerLoading">Est ce qu'on fait un eager loading</param>
        /// <returns></returns>
        IQueryable<BonDeTravaux> GetBonsDeTravauxNonTermines(DateTime? upsizeTs = null, bool eagerLoading = false);

        /// <summary>
        /// Retourne la liste des bons de travaux pour la synchro
        /// </summary>
        /// <returns></returns>
        List<BonDeTravaux> GetBonsDeTravauxNonTerminesForSynchro();

        /// <summary>
        /// Retourne le count des bons de travaux non termines
        /// </summary>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        /// <returns></returns>
        int GetBonsDeTravauxNonTerminesCount(DateTime? upsizeTs = null);

        /// <summary>
        /// Retourne la liste des bons de travaux pour l'application mobile
        /// </summary>
        /// <returns></returns>
        IQueryable<BonDeTravaux> GetBonsDeTravauxLightList();

        /// <summary>
        /// Retourne un bon de travaux par son id pour l'application mobile
        /// </summary>
        /// <param name="id">L'id</param>
        /// <returns></returns>
        BonDeTravaux GetBonDeTravauxLightById(int id);
        
        /// <summary>
        /// Retourne la liste des bons de travaux par critères de recherche
        /// </summary>
        /// <param name="interventionId">Id de l'intervention</param>
        /// <param name="typeActiviteId">Id du type d'activité</param>
        /// <param name="numero">Numéro du bon de travaux correspondant au numéro de l'intervention</param>
        /// <param name="dateBonDebut">Date de début du bon</param>
        /// <param name="dateBonFin">Date de fin du bon</param>
        /// <param name="codeEtatTravaux">Code de l'état des travaux</param>
        /// <param name="tiersExecutantId">Id du tiers executant</param>
        /// <returns></returns>
        IQueryable<BonDeTravaux> GetByCriteres(int? interventionId,
                                                int? typeActiviteId,
                                                string numero,
                                                DateTime? dateBonDebut,
                                                DateTime? dateBonFin,
                                                int? codeEtatTravaux,
                                                int? tiersExecutantId);
    }
}
