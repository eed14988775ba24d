/*
 * Entity service for EspaceVert rows, built on the generic Service base over the shared context;
 * it also keeps the users service passed in at construction, exposed read-only.
 */
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;
using System.Data.Entity;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class EspaceVertService : Service<Models.Patrimoine.EspaceVert>, IEspaceVertService
    {
        public EspaceVertService(IDbContext dbContext, IUtilisateursService utilisateursService) : base(dbContext)
        {
            UtilisateursService = utilisateursService;
        }
        public IUtilisateursService UtilisateursService { get; private set; }
    }
}
