
/*
 * Declares, inside the partial DalrozoDbService class, a private enum that gives each kind of
 * synchronized data its own negative integer identifier, so only code within this class can use
 * these values.
 */
namespace Dalrozo.Data.Services.Commun
{
	public partial class DalrozoDbService : Service, IDalrozoDbService
	{
		#region Private

		/// <summary>
		/// Values run without gaps from -1 down to -44, each used exactly once, so a new member
		/// given -45 keeps them unique and contiguous.
		/// </summary>
		private enum IdentifiantSynchro : int
		{
			TypesDActivite = -1,
			NaturesDActivite = -2,
			ObjetsDesInterventions = -3,
			TypesDHeure = -4,
			HeuresSupplementaires = -5,
			EtatsControles = -6,
			ElementDeclaratif = -7,
			CategoriesCaracteristique = -8,
			CaracteristiqueListes = -9,
			Caracteristiques = -10,
			CaracteristiqueValeurDefaut = -11,
			InterventionPatrimoine = -12,
			HeuresAgent = -13,
			HeuresVehicule = -14,
			Controles = -15,
			InterventionControle = -16,
			InterventionControlePointsAVerifier = -17,
			PiecesJointes = -18,
			TiersAgent = -19,
			Tiers = -20,
			Adresses = -21,
			EquipementValeurCaracteristique = -22,
			ElementValeurCaracteristique = -23,
			Magasins = -24,
			Articles = -25,
			DemandesFourniture = -26,
			DemandeFournitureLignes = -27,
			NaturesPatrimoine = -28,
			GroupesCaracteristique = -29,
			Projets = -30,
			Livreurs = -31,
			PatrimoineArticle = -32,
			ControlesHOM = -33,
			PreparationsStock = -34,
			PreparationsHOM = -35,
			CauseRebut = -36,
			EtatsPatrimoine = -37,
			InventaireVehicule = -38,
			RelevesFluide = -39,
			RelevesCompteur = -40,
			TypesFrais = -41,
			DiversFourniture = -42,
			TauxDeTVA = -43,
			/// <summary>
			/// This is the lowest value, and its absolute value, 44, equals the number of members.
			/// </summary>
			MenusStock = -44,
		}

		#endregion Private
	}
}
