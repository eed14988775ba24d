/*
 * Searches TypeDeVoie rows by label and returns an untracked, deferred query, briefly switching
 * change detection off on the context.
 */
using System.Linq;
using Dalrozo.Data;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class TypeDeVoieService : Service<TypeDeVoie>, ITypeDeVoieService
    {
        public TypeDeVoieService(IDbContext dbContext) : base(dbContext)
        {
        }

        public IQueryable<TypeDeVoie> GetByLibelle(string libelle)
        {
            Context.AutoDetectChangesEnabled = false;

            var queryable = Queries();
            // A null or empty label returns every row; otherwise both sides are upper-cased, so
            // "rue" matches "Ruelle".
            if (!string.IsNullOrEmpty(libelle)) queryable = queryable.Where(tdv => tdv.Libelle.ToUpper().Contains(libelle.ToUpper()));

            Context.AutoDetectChangesEnabled = true;
            // The results are not tracked by the context.
            var tdvs = queryable.AsNoTracking();

            return tdvs;
        }
    }
}
