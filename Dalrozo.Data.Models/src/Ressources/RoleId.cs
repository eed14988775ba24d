/*
 * Role identifiers in blocks starting at 100, 200, 300, 401, 500, 600, 700 and 800, each counting
 * up by one from its first explicit value. The long list at the end maps many names onto a few
 * values, so code should compare values, not names; Enum.ToString on CollectiviteDAffectation
 * (601) may print any of its twelve names.
 */
namespace Dalrozo.Data.Models.Ressources
{
	public enum RoleId
	{
		/// <summary>
		/// ServiceDemandeurDInterventions = 100 through ServiceGestionnaireDeMarche = 115, e.g.
		/// AtelierExecutantDOR is 108 and ServiceDAffectation 109.
		/// </summary>
		ServiceDemandeurDInterventions = 100,
		ServiceDemandeurDeFourniture,
		ServiceDemandeurDePret,
		ServiceDemandeurDOR,
		ServiceGestionnaireDIntervention,
		ServiceExecutantBT,
		ServiceDemandeurDeCommande,
		ServiceEmetteurDeCommande,
		AtelierExecutantDOR,
		ServiceDAffectation,
		ServiceGestionnaireDeControle,
		ServiceGestionnaireDePret,
		ServiceGestionnaireDeDemandeDeFourniture,
		ServiceGestionnaireDeContrat,
		ServiceDAffectationTemporaire,
		ServiceGestionnaireDeMarche,

		/// <summary>
		/// AgentExecutant = 200 to IntendantBatiment = 204.
		/// </summary>
		AgentExecutant = 200,
		Chauffeur,
		ResponsableBatiment,
		ResponsableVoirie,
		IntendantBatiment,

		/// <summary>
		/// Fournisseur = 300 to ResponsablePool = 325, e.g. Magasinier is 320; adding a member
		/// inside this run shifts every later value.
		/// </summary>
		Fournisseur = 300,
		Prestataire,
		Loueur,
		Assureur,
		Fabricant,
		FournisseurDeFluide,
		MaitreDOeuvre,
		BureauDeControle,
		Bailleur,
		Equipementier,
		IntervenantVoirie,
		Petrolier,
		Locataire,
		TiersGestionnaireDeContratsDeLocation,
		OrganismeDeSubvention,
		DemandeurODP,
		ConcessionnaireODP,
		BeneficiaireODP,
		ChefDeProjet,
		ChargeDOperation,
		Magasinier,
		TiersGestionnaireDeSinistre,
		TiersGestionnaireDeContratsLLD,
		TiersGestionnaireDInventaireMobilier,
		Livreur,
		ResponsablePool,
		
		/// <summary>
		/// This block starts at 401, so 400 has no name; Comptable is 405.
		/// </summary>
		Commercial = 401,
		Formatteur,
		ResponsableTechnique,
		Directeur,
		Comptable,

		President = 500,
		Tresorier,

		/// <summary>
		/// ProprietaireDePatrimoine = 600 and CollectiviteDAffectation = 601.
		/// </summary>
		ProprietaireDePatrimoine = 600,
		CollectiviteDAffectation,

		CabinetDExpertise = 700,

		/// <summary>
		/// The roles added later take 800-804: the QUARITO service roles and the billable and
		/// recoverable service roles.
		/// </summary>
		SERVICE_VOL_ASS = 800,
		SERVICE_VOL_SAP,
		SERVICE_ATTACHE,
		ServiceFacturable,
		ServiceRecouvrable,

		/// <summary>
		/// Other names for existing roles; they add no value.
		/// </summary>
		Proprietaire = ProprietaireDePatrimoine,
		/// <summary>
		/// ServicesDemandeurDIntervention, ServiceDemandeur and Administratif all equal 100.
		/// </summary>
		ServicesDemandeurDIntervention = ServiceDemandeurDInterventions,
		ServiceDemandeur = ServiceDemandeurDInterventions,
		AtelierExecutantOR = AtelierExecutantDOR,
		GestionnaireInterventions = ServiceGestionnaireDIntervention,
		ExecutantBonDeTravaux = ServiceExecutantBT,
		ServiceAffectation = ServiceDAffectation,
		Collectivité_d_affectation = CollectiviteDAffectation,
		Collectivite = CollectiviteDAffectation,
		Collectivites = CollectiviteDAffectation,
		CollectiviteTerritoriale = CollectiviteDAffectation,
		/// <summary>
		/// Many names below resolve to 601 or 109; any code that compares values treats them as the
		/// same role.
		/// </summary>
		C_DBGestionnaireDeVoirie = CollectiviteDAffectation,
		ResponsableParc = CollectiviteDAffectation,
		RC_PATRIMOINEAFFECTATIONCOLLECTIVITE = CollectiviteDAffectation,
		AgentDepot = CollectiviteDAffectation,
		GestionnaireDeService = CollectiviteDAffectation,
		GESTIONNAIRE_TECHNIQUE_DEMANDEUR_GDT = CollectiviteDAffectation,
		NoticeSuperviseur = CollectiviteDAffectation,
		Service = ServiceDAffectation,
		ServiceAT = ServiceDAffectation,
		ServicePatrimoine_CC = ServiceDAffectation,
		ResponsableInformatique = ServiceDAffectation,
		RC_PATRIMOINEAFFECTATIONSERVICE = ServiceDAffectation,
		ProprietaireTechnique = ProprietaireDePatrimoine,
		AtelierExecutant = AtelierExecutantDOR,
		Artisan = AtelierExecutantDOR,
		ServiceExecutantInterne = ServiceExecutantBT,
		TechnicienPrincipal = AtelierExecutantDOR,
		TechnicienReferent = ServiceExecutantBT,
		Administratif = ServiceDemandeurDInterventions,
		/// <summary>
		/// AgentDeTerrain, AGENT, Collaborateur and Technicien equal AgentExecutant = 200, while
		/// TechnicienPrincipal and TechnicienReferent map to 108 and 105.
		/// </summary>
		AgentDeTerrain = AgentExecutant,
		AGENT = AgentExecutant,
		Collaborateur = AgentExecutant,
		Technicien = AgentExecutant,
		/// <summary>
		/// ComiteCharte reads 110, ServiceGestionnaireDeControle.
		/// </summary>
		ComiteCharte = ServiceGestionnaireDeControle
	}
}
