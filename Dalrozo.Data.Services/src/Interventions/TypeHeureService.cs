/*
 * Data service for TypeHeure entities that adds nothing to the generic Service<TypeHeure> base.
 */
using System.Data.Entity;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    public class TypeHeureService : Service<TypeHeure>, ITypeHeureService
    {
        public TypeHeureService(IDbContext dbContext) : base(dbContext)
        {
        }

    }
}
