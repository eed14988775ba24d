using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.DTOs.Patrimoine;
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table Patrimoine_Ref_CaracteristiqueType.
    /// </summary>
    public partial interface IEquipementValeursCaracteristiquesService : IService<EquipementValeurCaracteristique>, ISupportUtilisateursService
    {
        /// <summary>
        /// Retourne la liste des EquipementValeurCaracteristiques à partir de l'identifiant de Patrimoine correspondant.
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <returns></returns>
        IQueryable<EquipementValeurCaracteristique> GetByPatrimoineId(int patrimoineId);

        /// <summary>
        /// Récupère la liste des EquipementValeurCaracteristiques dont l'identifiant de Patrimoine
        /// ou le numéro de patrimoine 1, ou le numéro de patrimoine 2, ou le code SIG correspondent
        /// à ce qui est passé en paramètres.
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <param name="numeroPatrimoine1"></param>
        /// <param name="numeroPatrimoine2"></param>
        /// <param name="codeSIG"></param>
        /// <param name="categorieId"></param>
        /// <param name="includeDefaultValues">Si true, renvoie aussi les valeurs de caractéristiques par default,
        /// c'est-à-dire qui ne sont pas dans la table EquipementValeurCaracteristique.</param>
        /// <returns></returns>
        IQueryable<EquipementValeurCaracteristique> GetByCriteres(int? patrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIG, int? caracteristiqueId, int? categorieId = null, bool? includeDefaultValues = false);

        /// <summary>
        /// Retourne le EquipementValeurCaracteristique possédant l'identifiant passé en paramètre avec tracking dans EF.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        EquipementValeurCaracteristique GetByIdWithTracking(int id);

        /// <summary>
        /// Retourne le nom du fichier contenu dans le champ BinaryData d'une valeur caractéristique donnée.
        /// </summary>
        /// <param name="id"></param>
        /// <returns></returns>
        string GetFileName(int id);

        /// <summary>
        /// Retourne la liste d'EquipementValeurCaracteristiqueMobile à partir d'une liste d'id de ptrimoine.
        /// </summary>
        /// <param name="listPatrimoineIds"></param>
        /// <returns></returns>
        EquipementValeurCaracteristiqueMobile[] GetForDalrozoDb(List<int> listPatrimoineIds, List<int> listCaracteristiqueIds);

        /// <summary>
        /// Récupère la liste des EquipementValeurCaracteristiques dont l'identifiant de Patrimoine
        /// ou le numéro de patrimoine 1, ou le numéro de patrimoine 2, ou le code SIG correspondent
        /// à ce qui est passé en paramètres.
        /// </summary>
        /// <param name="patrimoineId"></param>
        /// <param name="numeroPatrimoine1"></param>
        /// <param name="numeroPatrimoine2"></param>
        /// <param name="codeSIG"></param>
        /// <returns></returns>
        IEnumerable<EquipementValeurCaracteristiqueWS> GetForExport(int? patrimoineId, string numeroPatrimoine1, string numeroPatrimoine2, string codeSIG, int? caracteristiqueId = null, int? categorieId = null);
    }
}
