/*
 * Function identifiers as fixed integers, with Aucune = 0 as the default value that names no
 * function. The leading digits match a ModuleId code, e.g. the stock vouchers 150003 to 150009 sit
 * under Stock = 150000. Some numbers equal the MenuId member of the same name (110004, 140003),
 * while others stand for a different member there (130010 is HOM_BonsDeSortieMateriel in MenuId).
 * A cast between the two enums therefore does not keep the meaning.
 */
namespace Dalrozo.Data.Models.Configuration
{
	public enum Fonction
	{
		Aucune = 0,
		LivraisonCommande = 110004,
		PreparationCommande = 110013,
		// Interventions
		Interventions = 140003,
		// Bon de travail
		BonsDeTravaux = 140004,
		//TaskList
		TachesBatiment = 800005,
		TachesVoirie = 810005,
		TachesEspaceVert = 820009,
		//Ordre de réparation
		OrdresDeReparation = 840007,
		Batiments = 800001,
		EspacesVerts = 820001,
		Voiries = 810001,
		Vehicules = 840005,
		ElementsBatiment = 410003,
		ElementsEspaceVert = 410004,
        ElementsVoirie = 410005,
        Elements = 410018,

        /// <summary>
        /// The HOM vouchers come as three triples, demand 130010-130012, exit 130013-130015 and
        /// reintegration 130016-130018, each ordered Habillement, Outillage, Materiel.
        /// </summary>
        HOM_DemandeHabillement = 130010,
        HOM_DemandeOutillage = 130011,
        HOM_DemandeMateriel = 130012,

        HOM_BonDeSortieHabillement = 130013,
        HOM_BonDeSortieOutillage = 130014,
        HOM_BonDeSortieMateriel = 130015,

        HOM_BonDeReintegrationHabillement = 130016,
        HOM_BonDeReintegrationOutillage = 130017,
        HOM_BonDeReintegrationMateriel = 130018,

        BonDeSortieStock = 150003,
        BonDeReintegrationStock = 150004,
        BonInventaireStock = 150005,
        BonDeTransfertStock = 150006,
        BonEntreeStock = 150007,
        BonMiseAuRebut = 150008,
        DemandeFournitureStock = 150009,

        BordereauDeLivraison = 150015,
        
        BonDeSortieDeMaterielDePret = 831002,
        BonDeReintegrationDeMaterielDePret = 831003,
        BonDeDePretDeMateriel = 831005,
        
        //Inventaire
        BonInventaireMobilier = 520001,
        
    }
}
