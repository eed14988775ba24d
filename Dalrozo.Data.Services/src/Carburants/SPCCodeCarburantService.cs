/*
 * Reads SPCCodeCarburant rows without change tracking, passing upsizeTs to the base Queries. When
 * the context reports IsPostgre, the rows are loaded at once; otherwise the query stays deferred
 * for the caller.
 */
using Dalrozo.Data.Models.Carburants;
using System;
using System.Linq;
using ResourceData = Dalrozo.Data.Services.Properties.Resources;

namespace Dalrozo.Data.Services.Carburants
{
	public class SPCCodeCarburantService : Service<SPCCodeCarburant>, ISPCCodeCarburantService
	{
		public SPCCodeCarburantService(IDbContext dbContext) : base(dbContext)
		{
		}

		public IQueryable<SPCCodeCarburant> GetCodesCarburant(DateTime? upsizeTs = null)
		{
			if (Context.IsPostgre())
				return Queries(upsizeTs).AsNoTracking().ToList().AsQueryable();
			else
				return Queries(upsizeTs).AsNoTracking();
		}
	}
}
