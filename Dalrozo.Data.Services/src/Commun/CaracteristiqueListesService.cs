using Dalrozo.Data.Models.Commun;
using log4net;
using System;
using System.Linq;
using ResourceData = Dalrozo.Data.Services.Properties.Resources;

namespace Dalrozo.Data.Services.Commun
{
	public class CaracteristiqueListesService : Service<CaracteristiqueListe>, ICaracteristiqueListesService
	{
		public CaracteristiqueListesService(IDbContext context) : base(context)
		{
		}

		/// <summary>
		/// Recherche des listes de caractéristiques selon certains critères.
		/// </summary>
		/// <param name="parentId">Filtre sur le parent de la liste.</param>
		/// <param name="libelle">Filtre sur le libelle de la liste.</param>
		public IQueryable<CaracteristiqueListe> GetByCriteres(int? parentId, string libelle)
		{
			var caracteristiqueListes = Queries(null);
			if (parentId.HasValue)
			{
				caracteristiqueListes = caracteristiqueListes.Where(cl => cl.ParentId != null && cl.ParentId == parentId);
			}
			if (!string.IsNullOrEmpty(libelle))
			{
				// Upper-casing both sides makes the label search case-insensitive; lists without a
				// label are excluded.
				caracteristiqueListes = caracteristiqueListes.Where(cl => !string.IsNullOrEmpty(cl.Libelle) && cl.Libelle.ToUpper().Contains(libelle.ToUpper()));
			}
			return caracteristiqueListes;
		}
	}
}
