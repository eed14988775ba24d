using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial interface IPatrimoineEquipementService : IPatrimoineServiceBase<PatrimoineEquipement>
    {
        /// <summary>
        /// Retourne la liste de PatrimoineEquipement à partir d'une liste d'id d'eqtId en paramètre.
        /// </summary>
        /// <param name="listEqtIds"></param>
        /// <param name="listEQVC">Paramètre optionnel permettant le calcul des caractéristiques faciles.</param>
        /// <returns></returns>
        EquipementMobile[] GetEquipementsMobileFromEqt(List<int> listEqtIds, EquipementValeurCaracteristiqueMobile[] listEQVC);
    }
}
