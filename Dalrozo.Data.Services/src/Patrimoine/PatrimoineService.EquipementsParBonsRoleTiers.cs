/*
 * Selects active equipment (not archived, with a type code and at least one assignment) that is
 * linked to each given tiers/role pair. The first pair is required, and the second and third apply
 * only when both of their values are given. The first method loads the matches into memory with
 * their assignments, role links, addresses and classifications. The second returns the composed
 * query without running it. Both call Initialize(false) first and Initialize(true) last.
 */
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public partial class PatrimoineService : Service<Models.Patrimoine.Patrimoine>, IPatrimoineService
    {
        public IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsActifsByBonsRoleTiers(int tiersId1, int roleId1, int? tiersId2, int? roleId2, int? tiersId3, int? roleId3)
        {
            Context.Initialize(false);

            IQueryable<PatrimoineEquipement> query = Set<PatrimoineEquipement>().AsNoTracking()
                                                    .Where(p => !p.Archivage 
                                                     && p.CodeTypeEquipement != null
                                                     && p.Affectations.Any())
                                                    .Include(e => e.Affectations)
                                                    .Include(e => e.BonsRoleTiers)
                                                    .Include(e => e.Adresses)
                                                    .Include(e => e.Classifications);

            // Chained Where calls combine as AND, so equipment must hold a role link matching
            // every supplied pair, and FirstOrDefault != null acts as an existence test.
            query = query.Where(pe => pe.BonsRoleTiers.FirstOrDefault(brt => brt.TiersId == tiersId1 && (int)brt.RoleId == roleId1) != null);

            // A pair with only one value set is ignored rather than matched against null.
            if (tiersId2 != null && roleId2 != null)
            {
                 query = query.Where(pe => pe.BonsRoleTiers.FirstOrDefault(brt => brt.TiersId == (int)tiersId2 && (int)brt.RoleId == (int)roleId2) != null);
            }

            if (tiersId3 != null && roleId3 != null)
            {
                query = query.Where(pe => pe.BonsRoleTiers.FirstOrDefault(brt => brt.TiersId == (int)tiersId3 && (int)brt.RoleId == (int)roleId3) != null);
            }

            // ToList runs the query while the context is still in its Initialize(false) state, so
            // any further LINQ on the result runs in memory.
            query = query.ToList().AsQueryable();

            Context.Initialize(true);
            return query;
        }

        public IQueryable<PatrimoineEquipement> GetPatrimoineEquipementsSimpleActifsByBonsRoleTiers(int tiersId1, int roleId1, int? tiersId2, int? roleId2, int? tiersId3, int? roleId3)
        {
            Context.Initialize(false);

            IQueryable<PatrimoineEquipement> query = Set<PatrimoineEquipement>().AsNoTracking()
                                                    .Where(p => !p.Archivage
                                                     && p.CodeTypeEquipement != null
                                                     && p.Affectations.Any());

            query = query.Where(pe => pe.BonsRoleTiers.FirstOrDefault(brt => brt.TiersId == tiersId1 && (int)brt.RoleId == roleId1) != null);

            if (tiersId2 != null && roleId2 != null)
            {
                query = query.Where(pe => pe.BonsRoleTiers.FirstOrDefault(brt => brt.TiersId == (int)tiersId2 && (int)brt.RoleId == (int)roleId2) != null);
            }

            if (tiersId3 != null && roleId3 != null)
            {
                query = query.Where(pe => pe.BonsRoleTiers.FirstOrDefault(brt => brt.TiersId == (int)tiersId3 && (int)brt.RoleId == (int)roleId3) != null);
            }

            // Nothing has run yet, so the query executes when the caller enumerates it, after
            // Initialize(true).
            Context.Initialize(true);
            return query;
        }
    }
}
