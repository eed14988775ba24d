/*
 * Serves Priorite entities through the generic Service base, forwarding only the database context.
 */
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Commun
{
    public class PrioritesService : Service<Priorite>, IPrioritesService
    {
        public PrioritesService(IDbContext dbContext)
            : base(dbContext)
        { }
    }
}
