/*
 * Reads equipment relevé characteristics together with their relevé value and that value's list
 * relevés, either for one equipment value id, for all rows, or for a batch of mobile values. On
 * PostgreSQL the first two queries are run at once and handed back as in-memory queryables;
 * elsewhere they stay deferred. The batch read turns off context caching and filters in the
 * database by id list.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class EquipementReleveCaracteristiqueService : ServiceBaseClass<EquipementReleveCaracteristique>, IEquipementReleveCaracteristiqueService
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="dbContext">Contexte</param>
        public EquipementReleveCaracteristiqueService(IDbContext dbContext) : base(dbContext)
        {
        }

        public IQueryable<EquipementReleveCaracteristique> GetByEquipementValeurCaracteristiqueId(int equipementValeurCaracteristiqueId)
        {
            // Both Include calls eager-load the relevé value and its list relevés, so callers can
            // walk them without further queries.
            if (Context.IsPostgre())
                return Set<EquipementReleveCaracteristique>().Where(x => x.EquipementValeurCaracteristiqueId == equipementValeurCaracteristiqueId).
                    Include(x => x.ValeurCaracteristiqueReleve).Include(x => x.ValeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves).ToList().AsQueryable();
            else
                return Set<EquipementReleveCaracteristique>().Where(x => x.EquipementValeurCaracteristiqueId == equipementValeurCaracteristiqueId).
                    Include(x => x.ValeurCaracteristiqueReleve).Include(x => x.ValeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves);

        }

        public IQueryable<EquipementReleveCaracteristique> GetAll()
        {
            // On PostgreSQL this loads the whole table, with both included navigations, into
            // memory.
            if (Context.IsPostgre())
                return Set<EquipementReleveCaracteristique>().Include(x => x.ValeurCaracteristiqueReleve).
                    Include(x => x.ValeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves).ToList().AsQueryable();
            else
                return Set<EquipementReleveCaracteristique>().Include(x => x.ValeurCaracteristiqueReleve).
                    Include(x => x.ValeurCaracteristiqueReleve.ValeurCaracteristiqueListeReleves);

        }

        /// <summary>
        /// The ids of the local list are filtered with Contains; EF has to translate that
        /// list into the SQL, so a large list can produce a very large query.
        /// </summary>
        public List<EquipementReleveCaracteristique> GetFromEQVC(List<EquipementValeurCaracteristiqueMobile> listEQVC)
        {
            // Caching is turned off before the untracked batch read.
            Context.Initialize(useCache: false);

            // Ids are projected into a plain list so EF can translate Contains into an IN list;
            // repeated ids only repeat values, and an empty list gives no rows.
            var listEQVCIds = listEQVC.Select(EQVC => EQVC.Id).ToList();

            // Unlike the join-based batch reads, this filter runs in the database, and each
            // matching row comes back once whatever the duplicates in the input.
            return Set<EquipementReleveCaracteristique>().AsNoTracking()
                    .Where(EQVCR => listEQVCIds.Contains(EQVCR.EquipementValeurCaracteristiqueId))
                    .ToList();
        }
    }
}
