/*
 * Reads default characteristic values through the inherited Queries, filtered by characteristic id
 * or, optionally, by an upsize timestamp. When the context reports PostgreSQL, each query is run
 * at once with ToList and wrapped back with AsQueryable, so callers get in-memory results;
 * otherwise the deferred database query is returned and runs when enumerated.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class CaracteristiqueValeurDefautService : Service<CaracteristiqueValeurDefaut>, ICaracteristiqueValeurDefautService
    {
        public CaracteristiqueValeurDefautService(IDbContext dbContext) : base(dbContext)
        { }

        public IQueryable<CaracteristiqueValeurDefaut> GetPatrimoineCaracteristiqueValeursDefaut(DateTime? upsizeTs)
        {
            // Keeps only values whose characteristic's category has a patrimoine type that is
            // above zero when cast to int.
            if (Context.IsPostgre())
                return Queries(upsizeTs).Where(cvd => (int)cvd.Caracteristique.CategorieCaracteristique.TypePatrimoine > 0).ToList().AsQueryable();
            else
                return Queries(upsizeTs).Where(cvd => (int)cvd.Caracteristique.CategorieCaracteristique.TypePatrimoine > 0);
        }
        public IQueryable<CaracteristiqueValeurDefaut> GetByCaracteristiqueId(int caracteristiqueId)
        {
            if (Context.IsPostgre())
                return Queries().Where(cvd => cvd.CaracteristiqueId == caracteristiqueId).ToList().AsQueryable();
            else
                return Queries().Where(cvd => cvd.CaracteristiqueId == caracteristiqueId);
        }
    }
}
