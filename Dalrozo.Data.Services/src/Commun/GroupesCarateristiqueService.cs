/*
 * Gives GroupeCaracteristique entities the generic Service base behaviour, only handing the
 * database context to that base.
 */
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Commun
{
    public class GroupesCarateristiqueService : Service<GroupeCaracteristique>, IGroupesCaracteristiqueService
    {
        public GroupesCarateristiqueService(IDbContext dbContext)
            : base(dbContext)
        { }
    }
}
