/*
 * Generic Service over CategorieEtatControle with no added queries; its data access comes from the
 * inherited Service members.
 */
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class CategoriesEtatsControlesService : Service<CategorieEtatControle>, ICategoriesEtatsControlesService
    {
        public CategoriesEtatsControlesService(IDbContext dbContext) : base(dbContext)
        { }
    }
}
