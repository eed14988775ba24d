/*
 * Exposes Signature entities through the generic Service base and adds nothing beyond its
 * constructor.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Services.Magasins
{
    public class SignaturesService : Service<Signature>, ISignaturesService
    {
        public SignaturesService(IDbContext dbContext)
            : base(dbContext)
        {
        }
    }
}
