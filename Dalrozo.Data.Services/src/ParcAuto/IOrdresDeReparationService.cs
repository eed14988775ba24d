using Dalrozo.Data.Models.ParcAuto;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.ParcAuto
{
    /// <summary>
    /// Interface du service des ordres de réparation
    /// </summary>
    public interface IOrdresDeReparationService : IService<OrdreDeReparation>, Interventions.IBonHeuresService
    {
        /// <summary>
        /// Retourne la liste des ordres de réparation non terminés
        /// </summary>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        /// <returns></returns>
        IQueryable<OrdreDeReparation> GetOrdresDeReparationNonTermines(DateTime? upsizeTs = null);

        /// <summary>
        /// Retourne la liste des ordres de réparation non terminés pour la synchro
        /// </summary>
        /// <returns></returns>
        List<OrdreDeReparation> GetOrdresDeReparationNonTerminesForSynchro();

        /// <summary>
        /// Retourne le count des ordres de réparation non terminés
        /// </summary>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        /// <returns></returns>
        int GetOrdresDeReparationNonTerminesCount(DateTime? upsizeTs = null);
    }
}
