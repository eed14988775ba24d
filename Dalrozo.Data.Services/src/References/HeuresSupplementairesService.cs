/*
 * All data access for HeureSupplementaire records comes from the generic base service; the
 * constructor only forwards the database context to it.
 */
using Dalrozo.Data;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Services;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.References
{
    public class HeuresSupplementairesService : Service<HeureSupplementaire>, IHeuresSupplementairesService
    {
        public HeuresSupplementairesService(IDbContext dbContext) : base(dbContext)
        {
        }
    }
}
