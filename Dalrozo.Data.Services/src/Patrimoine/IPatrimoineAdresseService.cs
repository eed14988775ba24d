using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.DTOs.References;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table PatrimoineAdresse.
    /// </summary>
    public partial interface IPatrimoineAdresseService : IService<PatrimoineAdresse>
    {
        /// <summary>
        /// Récupère les adresses du patrimoine qui correspondent aux paramètres passé en critères.
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <param name="numeroPatrimoine1"></param>
        /// <param name="numeroPatrimoine2"></param>
        /// <param name="codeSIG"></param>
        /// <returns></returns>
        IQueryable<PatrimoineAdresse> GetByCriteres(int? patrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIG);

        /// <summary>
        /// Retourne la liste de PatrimoineAdresse à partir de la liste d'AdresseMobile en paramètre.
        /// </summary>
        /// <param name="listAds">La liste d'AdresseMobile.</param>
        /// <returns></returns>
        List<PatrimoineAdresse> GetPatrimoineAdresseFromAds(List<AdresseMobile> listAds);

        /// <summary>
        /// Retourne la liste d'AdresseMobile à partir d'une liste d'id de patrimoine de type equipement.
        /// </summary>
        /// <param name="listEqtIds"></param>
        /// <returns></returns>
        List<AdresseMobile> GetAdressesFromEqtIds(List<int> listEqtIds);
    }
}
