/*
 * Declares queries over CategorieCaracteristique: patrimoine categories with an optional upsize
 * timestamp, and a search by nullable type id and label.
 */
using Dalrozo.Data.Models.Commun;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Commun
{
    public interface ICategoriesCaracteristiqueService : IService<CategorieCaracteristique>
    {
        IQueryable<CategorieCaracteristique> GetPatrimoineCategories(DateTime? upsizeTs = null);
        IQueryable<CategorieCaracteristique> GetByCriteres(int? typePatrimoineId, string libelle);
    }
}
