using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table Patrimoine_Ref_CaracteristiqueType_DynamicList.
    /// </summary>
    public partial interface IEquipementReleveCaracteristiqueService : IService
    {
        /// <summary>
        /// Retourne la liste des EquipementReleveCaracteristiques à partir de l'identifiant d'EquipementValeurCaracteristique correspondant.
        /// </summary>
        /// <param name="equipementValeurCaracteristiqueId"></param>
        /// <returns></returns>
        IQueryable<EquipementReleveCaracteristique> GetByEquipementValeurCaracteristiqueId(int equipementValeurCaracteristiqueId);

        /// <summary>
        /// Retourne la rélévé caractéristique.
        /// </summary>
        /// <returns></returns>
        IQueryable<EquipementReleveCaracteristique> GetAll();

        /// <summary>
        /// Retourne la liste d'EquipementReleveCaracteristique à partir d'une liste d'EquipementValeurCaracteristiqueMobile.
        /// </summary>
        /// <param name="listEQVC">Liste d'EquipementValeurCaracteristiqueMobile recupérée sur mobile.</param>
        /// <returns></returns>
        List<EquipementReleveCaracteristique> GetFromEQVC(List<EquipementValeurCaracteristiqueMobile> listEQVC);
    }
}
