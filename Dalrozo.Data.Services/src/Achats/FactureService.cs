/*
 * Exposes Facture through the generic Service base with no members of its own.
 */
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Services.Achats
{
    public interface IFactureService : IService<Facture>
    {
    }

    public class FactureService : Service<Facture>, IFactureService
    {
        public FactureService(IDbContext dbContext) : base(dbContext)
        {
        }
    }
}
