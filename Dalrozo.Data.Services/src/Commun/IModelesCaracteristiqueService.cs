/*
 * Declares a query of ModeleCaracteristique rows selected by a label string.
 */
using Dalrozo.Data.Models.Commun;
using System.Linq;

namespace Dalrozo.Data.Services.Commun
{
    public interface IModelesCaracteristiqueService : IService<ModeleCaracteristique>
    {
        IQueryable<ModeleCaracteristique> GetByLibelle(string libelle);
    }
}
