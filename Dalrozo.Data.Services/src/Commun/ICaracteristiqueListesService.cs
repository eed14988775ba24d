/*
 * Declares a search of CaracteristiqueListe rows by a nullable parent id and a label.
 */
using Dalrozo.Data.Models.Commun;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Commun
{
    public interface ICaracteristiqueListesService : IService<CaracteristiqueListe>
    {
        IQueryable<CaracteristiqueListe> GetByCriteres(int? parentId, string libelle);
    }
}
