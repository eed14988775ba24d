/*
 * Keys of per-user settings with explicit numbers that are not in order:
 * OrdreDeReparation_ServiceExecutantId = 7 is declared after 55. They do not line up with
 * ParametreConfigApplication; the vehicle display order is 39 here and 529 there. The names at the
 * end add no values, so Enum.ToString on one of those values may give either name.
 */
namespace Dalrozo.Data.Models.Configuration
{
	public enum ParametreConfigUtilisateur
	{
		Stock_CodeMagasin = 2,
		Interventions_CodeServiceGestionnaire = 4,
		Interventions_CodeServiceDemandeur = 6,
		BonDeTravaux_ServiceExecutantId = 8,
		Patrimoine_OrdreAffichageTxtEquipement = 38,
		Patrimoine_OrdreAffichageVehicule = 39,
		/// <summary>
		/// Task defaults come in triples per kind of task, service, nature and then type: Batiment
		/// 46-48, EspaceVert 49-51, Voirie 52-54, and the Administratives triple 232-234 further
		/// down.
		/// </summary>
		Taches_Batiment_ServiceExecutantId = 46,
		Taches_Batiment_NatureActiviteId = 47,
		Taches_Batiment_TypeActiviteId = 48,
		Taches_EspaceVert_ServiceExecutantId = 49,
		Taches_EspaceVert_NatureActiviteId = 50,
		Taches_EspaceVert_TypeActiviteId = 51,
		Taches_Voirie_ServiceExecutantId = 52,
		Taches_Voirie_NatureActiviteId = 53,
		Taches_Voirie_TypeActiviteId = 54,
		AccepterAutomatiquementDFO = 55,
		OrdreDeReparation_ServiceExecutantId = 7,
		CompteBloque = 60,
		Interventions_CodeNatureActivite = 87,
		OrdreDeReparation_CodeNatureActivite = 126,
		Interventions_CreerALEtatEnAttente = 127,
		CodeServiceGestionnaireDemande = 139,
		OrdreDeReparation_CreerALEtatEnAttente = 210,
		Magasins_AlertesStockMiniInclureSeuilAZero = 228,
		Taches_Administratives_ServiceExecutantId = 232,
		Taches_Administratives_NatureActiviteId = 233,
		Taches_Administratives_TypeActiviteId = 234,
		Magasins_AlertesStockMiniTenirCompteDesQuantitesEnCommande = 238,
		BonDeTravaux_TypeActiviteId = 255,
		BonDeTravaux_MaitreDOeuvreId = 258,
		OrdreDeReparation_MaitreDOeuvreId = 259,
		Repertoire_PieceJointe = 284,
		Alertes_AbonnementMail = 300,

		/// <summary>
		/// Keys added later take 313-316.
		/// </summary>
		DemandesAvecValidation = 313,
		ValideDemandeSansProtocole = 314,
		Patrimoine_Equipement_DocumentsPath = 315,
		DossierPiecesJointesAvecStockageNasOuCheminUncServeurEtDosier = 316,

		/// <summary>
		/// Other names for existing keys; they read the same per-user rows.
		/// </summary>
		Compte_bloque = CompteBloque,
		OrdreDeReparationNatureActiviteId = OrdreDeReparation_CodeNatureActivite,
		OrdreDeReparationMaitreDOeuvreId = OrdreDeReparation_MaitreDOeuvreId,
		ModeAffichageVehicule = Patrimoine_OrdreAffichageVehicule,
		ModeAffichageEquipement = Patrimoine_OrdreAffichageTxtEquipement,
		MODE_AFFICHAGE_EQUIPEMENT = Patrimoine_OrdreAffichageTxtEquipement,
		AccepterAutomatiquementLesDemandes = AccepterAutomatiquementDFO,
		/// <summary>
		/// RessourcesAtelierExecutant and RessourcesAgentElaborateur read the work order keys 8 and
		/// 258.
		/// </summary>
		RessourcesAtelierExecutant = BonDeTravaux_ServiceExecutantId,
		TravauxTypeActivite = BonDeTravaux_TypeActiviteId,
		RessourcesAgentElaborateur = BonDeTravaux_MaitreDOeuvreId,
		/// <summary>
		/// TiersDemandeurParDefaut and TiersGestionnaireParDefaut read the intervention service
		/// codes 6 and 4, not CodeServiceGestionnaireDemande (139).
		/// </summary>
		TiersDemandeurParDefaut = Interventions_CodeServiceDemandeur,
		TiersGestionnaireParDefaut = Interventions_CodeServiceGestionnaire,
		NatureActiviteParDefaut = Interventions_CodeNatureActivite
	}
}
