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
    public partial interface IElementDeclaratifValeurCaracteristiqueListeService : IService
    {
        /// <summary>
        /// Retourne la liste des ElementDecalratifValeurCaracteristiqueListe à partir de l'identifiant d'ElementDeclaratifPatrimoineValeurCaracteristique correspondant.
        /// </summary>
        /// <param name="elementDeclaratifValeurCaracteristiqueId"></param>
        /// <returns></returns>
        IQueryable<ElementDeclaratifValeurCaracteristiqueListe> GetByElementDeclaratifValeurCaracteristiqueId(int elementDeclaratifValeurCaracteristiqueId);

        /// <summary>
        /// Retourne la liste d'ElementDeclaratifValeurCaracteristiqueListe à partir d'une liste d'ElementValeurCaracteristiqueMobile.
        /// </summary>
        /// <param name="listEDVC">Liste d'ElementValeurCaracteristiqueMobile récupérée sur mobile.</param>
        /// <returns></returns>
        List<ElementDeclaratifValeurCaracteristiqueListe> GetFromEDVC(List<ElementValeurCaracteristiqueMobile> listEDVC);
    }
}
