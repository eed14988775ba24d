/*
 * Delegates GetCurrentDateTime to the injected context, which must also implement IDbServerUtils
 * or the cast throws.
 */
using System;

namespace Dalrozo.Data.Services
{
	public class DbServerUtils : IDbServerUtils
	{
		public DbServerUtils(IDbContext dbContext)
		{
			Context = dbContext;
		}

		private IDbContext Context { get; set; }

		public DateTime GetCurrentDateTime() => ((IDbServerUtils)Context).GetCurrentDateTime();
	}
}
