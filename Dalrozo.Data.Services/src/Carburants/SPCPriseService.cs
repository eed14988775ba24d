/*
 * Returns counter-reading captures: SPCPrise rows of type MajKm that have a PatrimoineId,
 * optionally limited to given vehicle ids. The Postgre branch loads the base rows first, so the
 * vehicle filter runs in memory. The other branch keeps that filter inside the database query.
 * Both results are materialized and re-exposed as IQueryable.
 */
using Dalrozo.Data.Models.Carburants;
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.Linq;
using ResourceData = Dalrozo.Data.Services.Properties.Resources;

namespace Dalrozo.Data.Services.Carburants
{
	public class SPCPriseService : Service<SPCPrise>, ISPCPriseService
	{
		public SPCPriseService(IDbContext dbContext) : base(dbContext)
		{

		}

		/// <summary>
		/// Récupère la liste des relevés de compteurs en fonction de l'id des véhicules.
		/// </summary>
		public IQueryable<SPCPrise> GetRelevesCompteur(DateTime? upsizeTs = null, List<int> vehiculesIds = null)
		{
			Context.Initialize(false);
			if (Context.IsPostgre())
			{
				var releve = Queries(upsizeTs)
					.AsNoTracking()
					.Where(pc => pc.PatrimoineId != null && pc.TypePrise == Models.Carburants.TypePC.MajKm)
					.ToList().AsQueryable();

				// A null list skips the vehicle filter, while an empty list leaves no rows. The
				// int cast cannot fail, because rows with a null PatrimoineId were removed above.
				if (vehiculesIds != null)
					releve = releve.Where(pc => vehiculesIds.Contains((int)pc.PatrimoineId));

				return releve.ToList().AsQueryable();
			}
			else
			{
				var tmp = Queries(upsizeTs)
					.AsNoTracking()
					.Where(pc => pc.PatrimoineId != null && pc.TypePrise == Models.Carburants.TypePC.MajKm);

				if (vehiculesIds != null)
					tmp = tmp.Where(pc => vehiculesIds.Contains((int)pc.PatrimoineId));

				return tmp.ToList().AsQueryable();
			}
		}
	}
}
