/*
 * Gives ObjetIntervention entities the generic Service data access with nothing added.
 */
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    public class ObjetsDesInterventionsService : Service<ObjetIntervention>, IObjetsDesInterventionsService
    {
        public ObjetsDesInterventionsService(IDbContext dbContext)
            : base(dbContext)
        {
        }
    }
}
