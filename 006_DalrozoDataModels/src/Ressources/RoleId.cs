namespace Dalrozo.Data.Models.Ressources
{
	/// <summary>
	/// Each block starts at an explicit hundred. Later members count up by one, so insert new roles
	/// only at the end of a block.
	/// </summary>
	public enum RoleId
	{
		/// <summary>
		/// The service roles take 100-115, ending with ServiceGestionnaireDeMarche.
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
		/// The agent roles take 200-204, ending with IntendantBatiment.
		/// </summary>
		AgentExecutant = 200,
		Chauffeur,
		ResponsableBatiment,
		ResponsableVoirie,
		IntendantBatiment,

		/// <summary>
		/// The third-party roles take 300-325, ending with ResponsablePool.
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
		/// This block starts at 401, not 400, and Comptable is 405.
		/// </summary>
		Commercial = 401,
		Formatteur,
		ResponsableTechnique,
		Directeur,
		Comptable,

		/// <summary>
		/// Tresorier follows as 501.
		/// </summary>
		President = 500,
		Tresorier,

		/// <summary>
		/// CollectiviteDAffectation follows as 601.
		/// </summary>
		ProprietaireDePatrimoine = 600,
		CollectiviteDAffectation,

		CabinetDExpertise = 700,

		/// <summary>
		/// The roles added later take 800-831, ending with RC_PATRIMOINEAFFECTATIONSERVICE.
		/// </summary>
		ResponsableInformatique = 800,
		Service,
		Artisan,
		ServiceExecutantInterne,
		Collectivite,
		SERVICE_VOL_ASS,
		SERVICE_VOL_SAP,
		SERVICE_ATTACHE,
		Collaborateur,
		AGENT,
		CollectiviteTerritoriale,
		AgentDepot,
		ResponsableParc,
		AgentDeTerrain,
		ServiceFacturable,
		ServiceRecouvrable,
		TechnicienPrincipal,
		TechnicienReferent,
		Administratif,
		Technicien,
		C_DBGestionnaireDeVoirie,
		ServiceAT,
		ProprietaireTechnique,
		ServicePatrimoine_CC,
		AtelierExecutant,
		GestionnaireDeService,
		ComiteCharte,
		Collectivites,
		GESTIONNAIRE_TECHNIQUE_DEMANDEUR_GDT,
		NoticeSuperviseur,
		RC_PATRIMOINEAFFECTATIONCOLLECTIVITE,
		RC_PATRIMOINEAFFECTATIONSERVICE,

		/// <summary>
		/// Other names for existing roles; they add no value.
		/// </summary>
		Proprietaire = ProprietaireDePatrimoine,
		ServicesDemandeurDIntervention = ServiceDemandeurDInterventions,
		ServiceDemandeur = ServiceDemandeurDInterventions,
		AtelierExecutantOR = AtelierExecutantDOR,
		GestionnaireInterventions = ServiceGestionnaireDIntervention,
		ExecutantBonDeTravaux = ServiceExecutantBT,
		ServiceAffectation = ServiceDAffectation,
		Collectivité_d_affectation = CollectiviteDAffectation
	}
}
