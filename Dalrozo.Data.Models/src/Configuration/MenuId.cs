/*
 * Menu identifiers, whose leading digits match the ModuleId codes. Numbers often differ from the
 * Fonction member on the same subject (PreparationCommande is 110019 here and 110013 there), so a
 * cast between the two enums does not keep the meaning.
 */
namespace Dalrozo.Data.Models.Configuration
{
	public enum MenuId
	{
		LivraisonsCommande = 110004,
		PreparationCommande = 110019,
		Interventions = 140003,
		BonsDeTravaux = 140004,

		HOM_DemandesHabillement = 130005,
		HOM_DemandesOutillage = 130006,
		HOM_DemandesMateriel = 130007,

		HOM_BonsDeSortieHabillement = 130008,
		HOM_BonsDeSortieOutillage = 130009,
		HOM_BonsDeSortieMateriel = 130010,

		HOM_BonsDeReintegrationHabillement = 130014,
		HOM_BonsDeReintegrationOutillage = 130015,
		HOM_BonsDeReintegrationMateriel = 130016,

		BonsDeSortieStock = 150003,
		BonsDeReintegrationStock = 150004,
		BonsInventaireStock = 150005,
		BonsDeTransfertStock = 150007,
		BonsEntreeStock = 150008,
		BonsDeMiseAuRebut = 150009,
		DemandesFournitureStock = 150018,

		BordereauxDeLivraison = 150036,


		OrdresDeReparation = 840003,

		/// <summary>
		/// Patrimoine uses 410003, the number Fonction gives ElementsBatiment.
		/// </summary>
		Patrimoine = 410003,

		TachesBatiment = 800008,
		TachesEspaceVert = 820009,
		TachesVoirie = 810008,


		Mobilier = 520001,

		ReleveFluide = 440006,

		Carburants = 850009,

		BonsDeSortieSurPretDeMateriel = 831003,
		BonsDeReintegrationSurPretDeMateriel = 831004,

    }
}
