/*
 * Reads list entries of equipment characteristic values, either for one parent id, for all rows,
 * or for a batch of mobile values. The first two queries are run at once on PostgreSQL and stay
 * deferred elsewhere; the batch read turns off context caching and returns an array.
 */
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity;
using System.Linq;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class EquipementValeurCaracteristiqueListeService : ServiceBaseClass<EquipementValeurCaracteristiqueListe>, IEquipementValeurCaracteristiqueListeService
    {
        /// <summary>
        /// Constructeur
        /// </summary>
        /// <param name="dbContext">Contexte</param>
        public EquipementValeurCaracteristiqueListeService(IDbContext dbContext) : base(dbContext)
        {
        }

        public IQueryable<EquipementValeurCaracteristiqueListe> GetByEquipementValeurCaracteristiqueId(int equipementValeurCaracteristiqueId)
        {
            if (Context.IsPostgre())
                return Set<EquipementValeurCaracteristiqueListe>().Where(x => x.EquipementValeurCaracteristiqueId == equipementValeurCaracteristiqueId).ToList().AsQueryable();
            else
                return Set<EquipementValeurCaracteristiqueListe>().Where(x => x.EquipementValeurCaracteristiqueId == equipementValeurCaracteristiqueId);
        }

        /// <summary>
        /// On PostgreSQL this reads the entire table into memory before returning.
        /// </summary>
        public IQueryable<EquipementValeurCaracteristiqueListe> GetAll()
        {
            if (Context.IsPostgre())
                return Set<EquipementValeurCaracteristiqueListe>().ToList().AsQueryable();
            else
                return Set<EquipementValeurCaracteristiqueListe>();
        }

        /// <summary>
        /// Obtenir les listes correspondant aux valeurs moblies
        /// Pas d'utilisation du cache (Campagne Mobile)
        /// </summary>
        public EquipementValeurCaracteristiqueListe[] GetFromEQVC(EquipementValeurCaracteristiqueMobile[] listEQVC)
        {
            // Caching is turned off before reading, as in the other mobile batch methods.
            Context.Initialize(useCache: false);

            // An in-memory join: the full list-entry table is read untracked and matched on
            // EquipementValeurCaracteristiqueId; for inputs with ids 3 and 3 and two entries for
            // id 3, four entries are returned.
            return listEQVC.Join(Set<EquipementValeurCaracteristiqueListe>().AsNoTracking(),
                                                                        eqvcs => eqvcs.Id,
                                                                        eqvcls => eqvcls.EquipementValeurCaracteristiqueId,
                                                                        (eqvcs, eqvcls) => eqvcls
                                                                        ).ToArray();
        }
    }
}
