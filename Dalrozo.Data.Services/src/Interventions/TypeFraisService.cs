/*
 * Data service for TypeFrais entities that adds nothing to the generic Service<TypeFrais> base.
 */
using System.Data.Entity;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    public class TypeFraisService : Service<TypeFrais>, ITypeFraisService
    {
        public TypeFraisService(IDbContext dbContext) : base(dbContext)
        {
        }

    }
}
