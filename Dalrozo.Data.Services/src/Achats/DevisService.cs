/*
 * Exposes Devis through the generic Service base with no members of its own.
 */
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Services.Achats
{
    public interface IDevisService : IService<Devis>
    {
    }

    public class DevisService : Service<Devis>, IDevisService
    {
        public DevisService(IDbContext dbContext) : base(dbContext)
        {
        }
    }
}
