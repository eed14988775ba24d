using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table Patrimoine_Ref_CaracteristiqueType_DynamicList.
    /// </summary>
    public partial interface IEquipementValeurCaracteristiqueListeService : IService
    {
        /// <summary>
        /// Retourne la liste des EquipementValeurCaracteristiqueListe à partir de l'identifiant d'EquipementValeurCaracteristique correspondant.
        /// </summary>
        /// <param name="equipementValeurCaracteristiqueId"></param>
        /// <returns></returns>
        IQueryable<EquipementValeurCaracteristiqueListe> GetByEquipementValeurCaracteristiqueId(int equipementValeurCaracteristiqueId);

        /// <summary>
        /// Récupère la liste de toutes les caracteristiques.
        /// </summary>
        /// <returns></returns>
        IQueryable<EquipementValeurCaracteristiqueListe> GetAll();

        /// <summary>
        /// Retourne la liste d'EquipementValeurCaracteristiqueListe à partir d'une liste d'EquipementValeurCaracteristiqueMobile.
        /// </summary>
        /// <param name="listEQVC">Liste d'EquipementValeurCaracteristiqueMobile recupérée sur mobile.</param>
        /// <returns></returns>
        EquipementValeurCaracteristiqueListe[] GetFromEQVC(EquipementValeurCaracteristiqueMobile[] listEQVC);
    }
}
