/*
 * Declares two conversions of DalrozoDb characteristic readings into
 * ValeurCaracteristiqueListeReleve. The collection type is kept: an array in gives an array out,
 * and a List in gives a List out.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using System.Collections.Generic;

namespace Dalrozo.Data.Services.Commun
{
    public interface IValeurCaracteristiqueListeReleveService : IServiceBaseClass<ValeurCaracteristiqueListeReleve>
    {
        ValeurCaracteristiqueListeReleve[] GetFromReleve(EquipementValeurCaracteristiqueReleveDalrozoDb[] listEQVCR);

        List<ValeurCaracteristiqueListeReleve> GetFromReleve(List<ElementValeurCaracteristiqueReleveDalrozoDb> listEDVCR);
    }
}
