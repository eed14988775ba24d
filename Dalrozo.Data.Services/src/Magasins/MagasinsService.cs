/*
 * Returns the Magasin rows the connected user may see, based on the user's UtilisateurCollectivite
 * and UtilisateurAffectationMagasin rows. With neither kind of row, every store is returned; with
 * only assignments, the assigned stores; with only collectivity rows, stores whose CollectiviteId
 * is among those rows' Id values; with both, assigned stores that also pass that CollectiviteId
 * test. When the context reports PostgreSQL, each query runs at once and the list is wrapped back
 * as IQueryable, so any later operators run in memory.
 */
using System;
using System.Linq;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Services.Configuration;
using System.Data.Entity;

namespace Dalrozo.Data.Services.Magasins
{
    public class MagasinsService : Service<Magasin>, IMagasinsService
    {
        public MagasinsService(IDbContext dbContext, IUtilisateursService utilisateursService)
            : base(dbContext)
        {
            UtilisateursService = utilisateursService;
        }

        private IUtilisateursService UtilisateursService { get; set; }

        public override IQueryable<Magasin> Queries(DateTime? upsizeTs)
        {
            if (Context.IsPostgre())
            {
                // On PostgreSQL the rows are loaded here, so a caller's further filtering or
                // paging runs in memory rather than in the database.
                return base.Queries(upsizeTs).ToList().AsQueryable();
            }

            return base.Queries(upsizeTs);
        }

        public IQueryable<Magasin> GetMagasins()
        {
            // The connected user is used without a check, so a connected user must be available.
            var connectedUser = UtilisateursService.GetConnectedUser();
            var hasTierDob = this.Set<UtilisateurCollectivite>()
                .Where(x => x.UtilisateurId == connectedUser.Id).Any();
            var hasMagasinDob = this.Set<UtilisateurAffectationMagasin>().Where(x =>
                x.UtilisateurId == connectedUser.Id).Any();
        
            if (!hasTierDob)
            {
                if (hasMagasinDob)
                {
                    if (Context.IsPostgre())
                    {
                        // Include loads the Magasin navigation before the list is made, and the
                        // projection returns the assigned stores themselves.
                        return this.Set<UtilisateurAffectationMagasin>().Include(x => x.Magasin)
                            .Where(x => x.UtilisateurId == connectedUser.Id).Select(x => x.Magasin)
                            .ToList()
                            .AsQueryable();
                    }

                    return this.Set<UtilisateurAffectationMagasin>().Include(x => x.Magasin)
                        .Where(x => x.UtilisateurId == connectedUser.Id).Select(x => x.Magasin);
                }

                if (Context.IsPostgre())
                {
                    return this.Set<Magasin>().ToList().AsQueryable();
                }

                return this.Set<Magasin>();
            }
            else
            {
                // tierIds stays a deferred query, so on the non-PostgreSQL paths the Contains
                // calls below are composed into the same database query.
                var tierIds = this.Set<UtilisateurCollectivite>()
                    .Where(x => x.UtilisateurId == connectedUser.Id)
                    .Select(x => x.Id);

                if (hasMagasinDob)
                {
                    if (Context.IsPostgre())
                    {
                        return this.Set<UtilisateurAffectationMagasin>()
                            .Include(x => x.Magasin)
                            .Where(x => x.UtilisateurId == connectedUser.Id
                                   && tierIds.Contains(x.Magasin.CollectiviteId))
                            .Select(x => x.Magasin)
                            .ToList()
                            .AsQueryable();
                    }

                    // A store is returned only if the user is assigned to it and its
                    // CollectiviteId is in tierIds.
                    return this.Set<UtilisateurAffectationMagasin>()
                        .Include(x => x.Magasin)
                        .Where(x => x.UtilisateurId == connectedUser.Id
                               && tierIds.Contains(x.Magasin.CollectiviteId))
                        .Select(x => x.Magasin);
                }

                if (Context.IsPostgre())
                {
                    return this.Set<Magasin>()
                        .Where(x => tierIds.Contains(x.CollectiviteId))
                        .ToList().AsQueryable();
                }

                return this.Set<Magasin>()
                    .Where(x => tierIds.Contains(x.CollectiviteId));
            }
        }
    }
}
