using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using System.Collections.Generic;

namespace Dalrozo.Data.Services.Commun
{
    /// <summary>
    /// Converts mobile characteristic values into DalrozoDb reading DTOs, keeping the collection
    /// type of the input.
    /// </summary>
    public interface IValeurCaracteristiqueReleveService : IService<ValeurCaracteristiqueReleve>
    {
        EquipementValeurCaracteristiqueReleveDalrozoDb[] GetFromEQVC(EquipementValeurCaracteristiqueMobile[] listEQVC);
        List<ElementValeurCaracteristiqueReleveDalrozoDb> GetFromEDVC(List<ElementValeurCaracteristiqueMobile> listEDVC);
    }
}
