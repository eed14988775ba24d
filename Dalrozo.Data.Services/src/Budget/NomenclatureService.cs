/*
 * Entity service for Nomenclature; it adds nothing to the base Service<Nomenclature> beyond
 * passing the database context.
 */
using Dalrozo.Data.Models.Budget;
using ResourceData = Dalrozo.Data.Services.Properties.Resources;

namespace Dalrozo.Data.Services.Budget
{
	public class NomenclatureService : Service<Nomenclature>, INomenclatureService
	{
		public NomenclatureService(IDbContext dbContext) : base(dbContext)
		{
		}
	}
}
