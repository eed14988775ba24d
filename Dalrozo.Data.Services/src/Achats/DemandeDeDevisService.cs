/*
 * Exposes DemandeDeDevis through the generic Service base; the constructor only passes the context
 * on.
 */
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Services.Achats
{
    public interface IDemandeDeDevisService : IService<DemandeDeDevis>
    {
    }

    public class DemandeDeDevisService : Service<DemandeDeDevis>, IDemandeDeDevisService
    {
        public DemandeDeDevisService(IDbContext dbContext) : base(dbContext)
        {
        }
    }
}
