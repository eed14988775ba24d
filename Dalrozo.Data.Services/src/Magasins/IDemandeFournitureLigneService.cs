using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models.Magasins;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Interface du service de ligne de demande de fourniture
    /// </summary>
    public interface IDemandeFournitureLigneService : IService<DemandeFournitureLigne>
    {
        /// <summary>
        /// Récupère les ligne de dfo de tous les magasins dépendants des magasins
        /// </summary>
        /// <param name="magasinIds">Ids des magasins</param>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        IQueryable<DemandeFournitureLigne> GetDFOLigne(IEnumerable<int> magasinIds, DateTime? upsizeTs = null);

        /// <summary>
        /// Récupère les crositements nécessaires au composant des ligne de dfo pour le stock
        /// Application web
        /// </summary>
        /// <param name="magasinIds">Ids des magasins</param>
        /// <returns></returns>
        IQueryable<DemandeFournitureLigneCB> GetDemandeFournitureLigneStockCB(IEnumerable<int> magasinIds, int? magasinierId = null);
        /// <summary>
        /// Récupère les crositements nécessaires au composant des ligne de dfo pour l'hom
        /// Uniquement les dfos à partir de 2021 et pour les articles HOM
        /// Application web
        /// </summary>
        /// <param name="magasinIds">Ids des magasins</param>
        /// <returns></returns>
        IQueryable<DemandeFournitureLigneCB> GetDemandeFournitureLigneHOMCB(IEnumerable<int> magasinIds, int? magasinierId = null);

        /// <summary>
        /// Récupère les lignes de Demandes de Fourniture pour la synchro SyhceoWatcher
        /// </summary>
        /// <param name="DFOIds"></param>
        IQueryable<DemandeFournitureLigne> GetDemandeFournitureLignesForSyncheo(IEnumerable<int> DFOIds);
    }
}
