/*
 * Declares a TiersCategorieCaracteristique service that reads one characteristic's value from a
 * record, picked by a ModeleCaracteristiqueEnum, and returns it as the caller's type T.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Ressources
{
    public partial interface ITiersCategorieCaracteristiqueService : IService<TiersCategorieCaracteristique>
    {
        T GetCaracteristiqueValue<T>(TiersCategorieCaracteristique tcc, ModeleCaracteristiqueEnum modeleCaracteristique);
    }
}
