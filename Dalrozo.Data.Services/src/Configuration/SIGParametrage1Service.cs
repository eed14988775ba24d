/*
 * Serves SIGParametrage1 data through the generic Service base over the injected context, and
 * keeps the user service it receives at construction.
 */
#region Usings
using Dalrozo.Data.Models.Configuration;
#endregion

namespace Dalrozo.Data.Services.Configuration
{
    public class SIGParametrage1Service : Service<SIGParametrage1>, ISIGParametrage1Service
    {
        #region Properties
        private IUtilisateursService UtilisateursService { get; set; }

        #endregion

        #region Constructors
        public SIGParametrage1Service(IDbContext dbContext, IUtilisateursService utilisateursService) : base(dbContext)
        {
            this.UtilisateursService = utilisateursService;
        }

        #endregion
    }
}
