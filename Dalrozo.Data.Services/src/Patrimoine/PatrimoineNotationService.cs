/*
 * Gives data access to PatrimoineNotation only through the generic Service base; the constructor
 * just passes the context.
 */
using Dalrozo.Data;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class PatrimoineNotationService : Service<PatrimoineNotation>, IPatrimoineNotationService
    {
        #region Constructors

        public PatrimoineNotationService(IDbContext dbContext) : base(dbContext)
        {
        }

        #endregion
    }
}
