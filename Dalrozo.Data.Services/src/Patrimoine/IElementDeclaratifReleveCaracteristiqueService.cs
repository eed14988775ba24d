using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Patrimoine;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    /// <summary>
    /// Interface du service de la table Patrimoine_Ref_CaracteristiqueType_DynamicList.
    /// </summary>
    public partial interface IElementDeclaratifReleveCaracteristiqueService : IService
    {
        /// <summary>
        /// Retourne la liste des ElementDeclaratifReleveCaracteristiques à partir de l'identifiant d'ElementDeclaratifValeurCaracteristique correspondant.
        /// </summary>
        /// <param name="elementValeurCaracteristiqueId"></param>
        /// <returns></returns>
        IQueryable<ElementDeclaratifReleveCaracteristique> GetByElementDeclaratifValeurCaracteristiqueId(int elementValeurCaracteristiqueId);
    }
}
