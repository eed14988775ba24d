using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;
using log4net;
using System;
using System.Data.Entity;
using System.Linq;
using ResourceData = Dalrozo.Data.Services.Properties.Resources;

namespace Dalrozo.Data.Services.Commun
{
	public class PiecesJointesService : Service<PieceJointe>, IPiecesJointesService, ISupportUtilisateursService
	{
		public IUtilisateursService UtilisateursService { get; private set; }

		public PiecesJointesService(IDbContext dbContext, IUtilisateursService utilisateursService) : base(dbContext)
		{
			UtilisateursService = utilisateursService;
		}

		/// <summary>
		/// Associe une pièce jointe à un <see cref="BonEntity"/>
		/// </summary>
		/// <typeparam name="T">Type de <see cref="BonEntity"/> avec lequel associer la <see cref="PieceJointe"/></typeparam>
		/// <param name="pj"><see cref="PieceJointe"/> à associer à un <see cref="BonEntity"/></param>
		/// <param name="objectId">Id du <see cref="BonEntity"/> avec lequel associer la <see cref="PieceJointe"/></param>
		public void Link<T>(PieceJointe pj, int objectId) where T : BonEntity
		{
			var t = Set<T>().First(obj => obj.Id == objectId);
			t.PiecesJointes.Add(pj);
		}

		/// <summary>
		/// Associe une pièce jointe à un Patrimoine
		/// </summary>
		/// <param name="pj">Pièce jointe à associer</param>
		/// <param name="patrimoineId">Id du patrimoine avec lequel est associée la <see cref="PieceJointe"/></param>
		public void LinkPatrimoine(PieceJointe pj, int patrimoineId)
		{
			var patrimoine = Set<Models.Patrimoine.Patrimoine>().First(pa => pa.Id == patrimoineId);
			patrimoine.PiecesJointes.Add(pj);
		}

		/// <summary>
		/// Associe une pièce jointe à une demande de fourniture
		/// </summary>
		/// <param name="pj">Pièce jointe à associer</param>
		/// <param name="demandeFournitureId">Id de la demande de fourniture avec lequel est associée la <see cref="PieceJointe"/></param>
		public void LinkDemandeFourniture(PieceJointe pj, int demandeFournitureId)
		{
			var demandeFourniture = Set<DemandeFourniture>().First(df => df.Id == demandeFournitureId);
			demandeFourniture.PiecesJointes.Add(pj);
		}
	}
}
