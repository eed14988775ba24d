/*
 * Data service for Projet entities that adds nothing to the generic Service<Projet> base.
 */
using System.Web;
using Dalrozo.Data.Models.Interventions;

namespace Dalrozo.Data.Services.Interventions
{
    public class ProjetService : Service<Projet>, IProjetService
    {
        public ProjetService(IDbContext dbContext) : base(dbContext)
        {
        }

    }
}
