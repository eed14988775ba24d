using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table InterventionPatrimoine.
    /// </summary>
    public partial interface IInterventionPatrimoineService : IService<InterventionPatrimoine>
    {
        /// <summary>
        /// Récupère une liste légère de InterventionPatrimoine.
        /// </summary>
        /// <returns></returns>
        IQueryable<InterventionPatrimoine> GetInterventionPatrimoinesLightList();

        /// <summary>
        /// Récupère un InterventionPatrimoine léger en fournissant son identifiant.
        /// </summary>
        /// <param name="id">ID de l'InterventionPatrimoine à retourner.</param>
        /// <returns></returns>
        InterventionPatrimoine GetInterventionPatrimoineLightById(int id);

        /// <summary>
        /// Récupère la liste des éléments de patrimoine associés aux paramètres donnés.
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <param name="interventionId"></param>
        /// <param name="tacheId"></param>
        /// <returns></returns>
        IQueryable<InterventionPatrimoine> GetByCriteres(int? patrimoineId, int? interventionId, int? tacheId);

        /// <summary>
        /// Récupère une liste de InterventionPatrimoine à partir d'une liste d'ids d'interventions.
        /// </summary>
        /// <param name="listInterventionIds"></param>
        /// <returns></returns>
        List<InterventionPatrimoine> GetFromInterventionIds(List<int> listInterventionIds);

        /// <summary>
        /// Récupère une liste de InterventionPatrimoine à partir d'une liste d'ids d'ORV.
        /// </summary>
        /// <param name="listORVIds"></param>
        /// <returns></returns>
        List<InterventionPatrimoine> GetFromORVIds(List<int> listORVIds);

        /// <summary>
        /// Récupère une liste de InterventionPatrimoine à partir d'une liste d'ids de Tache.
        /// </summary>
        /// <param name="listTacheIds"></param>
        /// <returns></returns>
        List<InterventionPatrimoine> GetFromTacheIds(List<int> listTacheIds);
    }
}
