/*
 * Queries Caracteristique rows for patrimoine use. GetPatrimoineCaracteristiques keeps only rows
 * whose category has a positive TypePatrimoine, and loads the model and category with them. The
 * count and the criteria search widen that rule to also accept categories whose TypeAutre has at
 * least one of five flags set, so they can include rows the first query leaves out. The criteria
 * search adds each optional filter only when its argument is given, and returns an untracked
 * query.
 */
using Dalrozo.Data.Models.Commun;
using log4net;
using System;
using System.Linq;
using ResourceData = Dalrozo.Data.Services.Properties.Resources;

namespace Dalrozo.Data.Services.Commun
{
	public class CaracteristiquesService : Service<Caracteristique>, ICaracteristiquesService
	{
		public CaracteristiquesService(IDbContext dbContext) : base(dbContext) { }

		/// <summary>
		/// Caractéristiques des équipements et des éléments déclaratifs alors avec des modèles de caractéristiques.
		/// </summary>
		/// <param name="upsizeTs">Date depuis laquelle filtrer selon la propriété TimeStampedEntity.TimeStamp</param>
		/// <returns>Caractéristiques des équipements et des éléments déclaratifs alors avec des modèles de caractéristiques</returns>
		public IQueryable<Caracteristique> GetPatrimoineCaracteristiques(DateTime? upsizeTs)
		{
			return Queries(upsizeTs)
				.Where(c => c.CategorieCaracteristique.TypePatrimoine > 0)
				.Include(c => c.ModeleCaracteristique)
				.Include(c => c.CategorieCaracteristique);
		}

		/// <summary>
		/// A row counts when either test holds. For example, a category with TypePatrimoine 0 and
		/// TypeAutre equal to BonTravaux alone gives a non-zero AND with the mask, so it is
		/// counted.
		/// </summary>
		public int GetCount(DateTime? upsizeTs)
		{
			return Queries(upsizeTs)
				.Where(c => c.CategorieCaracteristique.TypePatrimoine > 0 ||
					(c.CategorieCaracteristique.TypeAutre & (CategorieCaracteristiqueTypeAutre.DefinitionType |
					CategorieCaracteristiqueTypeAutre.ModelePatrimoine |
					CategorieCaracteristiqueTypeAutre.BonTravaux |
					CategorieCaracteristiqueTypeAutre.SortieMerchandise |
					CategorieCaracteristiqueTypeAutre.EntreeMerchandise)) > 0).Select(c => c.Id)
				.Count();
		}

		/// <param name="caracteristiquePereId">Filtre sur la caractéristique parent.</param>
		/// <param name="modeleCaracteristiqueId">Filtre sur le modèle de caractéristique</param>
		/// <param name="libelle">Filtre sur le libelle.</param>
		public IQueryable<Caracteristique> GetByCriteres(int? caracteristiquePereId, int? modeleCaracteristiqueId, int? categorieId, string libelle)
		{
			// Change detection is switched off here and back on before returning. No query runs in
			// between, since the returned query executes only when the caller enumerates it.
			Context.AutoDetectChangesEnabled = false;
			var caracteristiques = Queries(null)
				.Where(c => c.CategorieCaracteristique.TypePatrimoine > 0 ||
					(c.CategorieCaracteristique.TypeAutre & (CategorieCaracteristiqueTypeAutre.DefinitionType |
					CategorieCaracteristiqueTypeAutre.ModelePatrimoine |
					CategorieCaracteristiqueTypeAutre.BonTravaux |
					CategorieCaracteristiqueTypeAutre.SortieMerchandise |
					CategorieCaracteristiqueTypeAutre.EntreeMerchandise)) > 0);
			// Each filter narrows the previous one, so the criteria combine with AND, and a null
			// argument leaves that criterion out.
			if (caracteristiquePereId.HasValue)
				caracteristiques = caracteristiques.Where(c => c.CaracteristiquePereId != null && c.CaracteristiquePereId == caracteristiquePereId);
			if (modeleCaracteristiqueId.HasValue)
				caracteristiques = caracteristiques.Where(c => c.ModeleCaracteristiqueId != null && c.ModeleCaracteristiqueId == modeleCaracteristiqueId);
			if (categorieId.HasValue)
				caracteristiques = caracteristiques.Where(c => c.CategorieId == categorieId);
			// The label match is a case-insensitive substring test done by upper-casing both
			// sides. Rows with a null or empty label never match.
			if (!string.IsNullOrEmpty(libelle))
				caracteristiques = caracteristiques.Where(c => !string.IsNullOrEmpty(c.Libelle) && c.Libelle.ToUpper().Contains(libelle.ToUpper()));
			Context.AutoDetectChangesEnabled = true;
			return caracteristiques.AsNoTracking();
		}
	}
}
