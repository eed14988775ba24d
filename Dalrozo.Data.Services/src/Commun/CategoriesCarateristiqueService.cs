using Dalrozo.Data.Models.Commun;
using log4net;
using System;
using System.Linq;
using ResourceData = Dalrozo.Data.Services.Properties.Resources;

namespace Dalrozo.Data.Services.Commun
{
	public class CategoriesCarateristiqueService : Service<CategorieCaracteristique>, ICategoriesCaracteristiqueService
	{
		public CategoriesCarateristiqueService(IDbContext dbContext) : base(dbContext) { }

		/// <summary>
		/// Catégories de caractéristiques des équipements et des éléments déclaratifs.
		/// </summary>
		/// <param name="upsizeTs">Date depuis laquelle filtrer selon la propriété TimeStampedEntity.TimeStamp</param>
		/// <returns>Catégories de caractéristiques des équipements et des éléments déclaratifs</returns>
		public IQueryable<CategorieCaracteristique> GetPatrimoineCategories(DateTime? upsizeTs)
		{
			return Queries(upsizeTs)
				.Where(c => c.TypePatrimoine > 0);
		}

		/// <param name="typePatrimoineId">Filtre sur le type de patrimoine.</param>
		/// <param name="libelle">Filtre sur le libelle.</param>
		public IQueryable<CategorieCaracteristique> GetByCriteres(int? typePatrimoineId, string libelle)
		{
			// Change detection is turned off only while the query is built and restored before
			// return; execution is deferred to the caller.
			Context.AutoDetectChangesEnabled = false;
			var categories = GetPatrimoineCategories(null);
			if (typePatrimoineId.HasValue)
				categories = categories.Where(cc => ((int)cc.TypePatrimoine & typePatrimoineId) == typePatrimoineId);
			if (!string.IsNullOrEmpty(libelle))
				categories = categories.Where(cc => cc.Libelle.ToUpper().Contains(libelle.ToUpper()));
			Context.AutoDetectChangesEnabled = true;
			return categories.AsNoTracking();
		}
	}
}
