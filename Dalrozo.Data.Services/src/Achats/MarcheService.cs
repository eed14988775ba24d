/*
 * Exposes Marche through the generic Service base with no members of its own.
 */
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Services.Achats
{
    public interface  IMarcheService : IService<Marche>
    {
    }

    public class MarcheService : Service<Marche>, IMarcheService
    {
        public MarcheService(IDbContext dbContext) : base(dbContext)
        {
        }
    }
}
