using Dalrozo.Data.Models.Interventions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
	/// Interface du service des tâches
	/// </summary>
	public interface ITachesService : ITachesServiceBase<Tache>
    {
        
        /// <summary>
        /// Retourne la liste des tâches non terminées
        /// </summary>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        /// <returns></returns>
        IQueryable<Tache> GetTachesNonTermines(DateTime? upsizeTs = null);

        /// <summary>
        /// Retourne la liste des tâches pour la synchro
        /// </summary>
        /// <returns></returns>
        List<Tache> GetTachesNonTerminesForSynchro();

        /// <summary>
        /// Retourne le nombre de tâches non terminées
        /// </summary>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        /// <returns></returns>
        int GetTachesNonTerminesCount(DateTime? upsizeTs = null);

        /// <summary>
        /// Retourne la liste des tâches pour l'application mobile
        /// </summary>
        /// <returns></returns>
        IQueryable<Tache> GetTachesLightList();

        /// <summary>
        /// Retourne la liste des tâches
        /// </summary>
        /// <returns></returns>
        IQueryable<Tache> GetTachesSimpleList();

        /// <summary>
        /// Retourne une tâche par son id pour l'application mobile
        /// </summary>
        /// <param name="id">L'id</param>
        /// <returns></returns>
        Tache GetTacheById(int id);

        /// <summary>
        /// Retourne une tâche par son id
        /// </summary>
        /// <param name="id">L'id</param>
        /// <returns></returns>
        Tache GetTacheSimpleById(int id);

        /// <summary>
        /// Retourne la liste des tâches par critères de recherche
        /// </summary>
        /// <param name="numeroTache">Numéro de la tache</param>
        /// <param name="dateDebut">Date de début de la tache</param>
        /// <param name="dateFin">Date de fin de la tache</param>
        /// <param name="codeEtatTravaux">Code de l'état des travaux</param>
        /// <param name="typeTacheId">Id du type de tâche</param>
        /// <param name="typeActiviteId">Id du type d'activité</param>
        /// <param name="natureActiviteId">Id de la nature d'activité</param>
        /// <param name="tiersExecutantId">Id du tiers executant</param>
        /// <param name="patrimoineId">Id du patrimoine</param>
        /// <param name="naturePatrimoineId">Id de la nature de patrimoine</param>
        /// <param name="numeroPatrimoine1">Numéro du patrimoine 1</param>
        /// <param name="numeroPatrimoine2">Numéro du patrimoine 2</param>
        /// <param name="codeSIGPatrimoine">Code SIG du patrimoine</param>
        /// <param name="libelleCompletPatrimoine">Libellé du patrimoine</param>
        /// <param name="quartierId">Id du quartier</param>
        /// <param name="secteurId">Id du secteur</param>
        /// <returns></returns>
        IQueryable<Tache> GetByCriteres(string numeroTache,
                                        DateTime? dateDebut,
                                        DateTime? dateFin,
                                        int? codeEtatTravaux,
                                        int? typeTacheId,
                                        int? typeActiviteId,
                                        int? natureActiviteId,
                                        int? tiersExecutantId,
                                        int? patrimoineId,
                                        int? naturePatrimoineId,
                                        string numeroPatrimoine1,
                                        string numeroPatrimoine2,
                                        string codeSIGPatrimoine,
                                        string libelleCompletPatrimoine,
                                        int? quartierId,
                                        int? secteurId);

        /// <summary>
        /// Retourne la liste des tâches par critères de recherche
        /// </summary>
        /// <param name="numeroTache">Numéro de la tache</param>
        /// <param name="dateDebut">Date de début de la tache</param>
        /// <param name="dateFin">Date de fin de la tache</param>
        /// <param name="codeEtatTravaux">Code de l'état des travaux</param>
        /// <param name="typeTacheId">Id du type de tâche</param>
        /// <param name="typeActiviteId">Id du type d'activité</param>
        /// <param name="natureActiviteId">Id de la nature d'activité</param>
        /// <param name="tiersExecutantId">Id du tiers executant</param>
        /// <param name="patrimoineId">Id du patrimoine</param>
        /// <param name="naturePatrimoineId">Id de la nature de patrimoine</param>
        /// <param name="numeroPatrimoine1">Numéro du patrimoine 1</param>
        /// <param name="numeroPatrimoine2">Numéro du patrimoine 2</param>
        /// <param name="codeSIGPatrimoine">Code SIG du patrimoine</param>
        /// <param name="libelleCompletPatrimoine">Libellé du patrimoine</param>
        /// <param name="quartierId">Id du quartier</param>
        /// <param name="secteurId">Id du secteur</param>
        /// <returns></returns>
        IQueryable<Tache> GetTachesSimpleByCriteres(string numeroTache,
                                                DateTime? dateDebut,
                                                DateTime? dateFin,
                                                int? codeEtatTravaux,
                                                int? typeTacheId,
                                                int? typeActiviteId,
                                                int? natureActiviteId,
                                                int? tiersExecutantId,
                                                int? patrimoineId,
                                                int? naturePatrimoineId,
                                                string numeroPatrimoine1,
                                                string numeroPatrimoine2,
                                                string codeSIGPatrimoine,
                                                string libelleCompletPatrimoine,
                                                int? quartierId,
                                                int? secteurId);
    }
}
