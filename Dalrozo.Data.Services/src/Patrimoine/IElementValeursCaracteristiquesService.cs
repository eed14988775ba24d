using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table Patrimoine_Ref_CaracteristiqueType_DynamicList.
    /// </summary>
    public partial interface IElementValeursCaracteristiquesService : IService<ElementDeclaratifPatrimoineValeurCaracteristique>, ISupportUtilisateursService
    {
        /// <summary>
        /// Retourne le ElementDeclaratifPatrimoineValeurCaracteristique possédant l'identifiant passé en paramètre avec tracking dans EF.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        ElementDeclaratifPatrimoineValeurCaracteristique GetByIdWithTracking(int id);

        /// <summary>
        /// Retourne la liste des ElementDeclaratifPatrimoineValeurCaracteristiques à partir de l'identifiant de Patrimoine correspondant.
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <returns></returns>
        IQueryable<ElementDeclaratifPatrimoineValeurCaracteristique> GetByPatrimoineId(int patrimoineId);

        /// <summary>
        /// Récupère les valeurs de caractéristiques correspondant aux critères passés en paramètres.
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <param name="caracteristiqueId"></param>
        /// <returns></returns>
        IQueryable<ElementDeclaratifPatrimoineValeurCaracteristique> GetByCriteres(int? patrimoineId, int? caracteristiqueId);

        /// <summary>
        /// Retourne le nom du fichier contenu dans le champ BinaryData d'une valeur caractéristique donnée.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        string GetFileName(int id);

        /// <summary>
        /// Retourne la liste d'ElementValeurCaracteristiqueMobile à partir d'une liste de PatrimoineDalrozoDb.
        /// </summary>
        /// <param name="listePat">La liste de PatrimoineDalrozoDb.</param>
        /// <returns></returns>
        List<ElementValeurCaracteristiqueMobile> GetForDalrozoDb(List<PatrimoineDalrozoDb> listePat);
    }
}
