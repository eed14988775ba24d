/*
 * Searches address types using an optional patrimony-type bit filter and an optional
 * case-insensitive label filter, building on the base Queries and returning the result untracked.
 */
using Dalrozo.Data;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Configuration;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.References
{
    public class TypeAdresseService : Service<TypeAdresse>, ITypeAdresseService
    {
        public TypeAdresseService(IDbContext dbContext) : base(dbContext)
        {
        }


        public IQueryable<TypeAdresse> GetByCriteres(int? typePatrimoineId, string libelle)
        {
            Context.AutoDetectChangesEnabled = false;
            IQueryable<TypeAdresse> values = null;
            {
                values = Queries();
            }
            if (typePatrimoineId.HasValue)
            {
                // Keeps records whose TypePatrimoine has every bit that is set in
                // typePatrimoineId: with 6, a value of 7 passes (7 & 6 = 6) but 5 fails (5 & 6 =
                // 4), and a filter of 0 lets every record through.
                values = values.Where(ta => ((int)ta.TypePatrimoine & (int)typePatrimoineId) == (int)typePatrimoineId);
            }
            if (!string.IsNullOrEmpty(libelle))
            {
                values = values.Where(ta => !string.IsNullOrEmpty(ta.Libelle) && ta.Libelle.ToUpper().Contains(libelle.ToUpper()));
            }
            Context.AutoDetectChangesEnabled = true;
            return values.AsNoTracking();
        }
    }
}
