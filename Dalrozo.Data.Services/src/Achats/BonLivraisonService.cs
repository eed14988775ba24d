/*
 * Provides the generic service behaviour for delivery notes, bound to the given database context,
 * without adding anything.
 */
namespace Dalrozo.Data.Services.Achats
{
    using Dalrozo.Data.Services;
    using Dalrozo.Data.Models.Achats;

    public class BonLivraisonService : Service<Dalrozo.Data.Models.Achats.BonDeLivraison>, IBonLivraisonService
    {
        public BonLivraisonService(IDbContext dbContext) : base(dbContext)
        {
        }
    }
}
