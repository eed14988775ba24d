/*
 * Keys of application-wide settings, compared by their number, so the numbers must not change. The
 * list is not sorted (654 and 655 come after 685) and gaps are normal. The second half gives more
 * names to values already declared, and IConfigurationApplication.Parameter carries whichever key
 * is used. Because one value can have several names, Enum.ToString on a key may return any of
 * them, so code and storage should compare numbers, not names.
 */
namespace Dalrozo.Data.Models.Configuration
{
	public enum ParametreConfigApplication
	{
		/// <summary>
		/// 5 is also read under the alias
		/// FicheInterventionControleTiersGestionnairePresentConfigUtilisateur declared further
		/// down.
		/// </summary>
		Interventions_ServiceGestionnaireObligatoire = 5,
		RepertoirePiecesJointes = 14,
		OrdresDeReparation_FacturationMainOeuvre = 15,
		OrdresDeReparation_FacturationBS = 16,
		OrdresDeReparation_FacturationDF = 17,
		OrdresDeReparation_FacturationVehicule = 18,
		OrdresDeReparation_FacturationLivraisonAR = 19,
		OrdresDeReparation_FacturationLivraisonPE = 20,

		/// <summary>
		/// The seven intervention billing keys run 24 to 30; the repair order block 15 to 20 has
		/// the same order but no loan key, and OrdresDeReparationFactPretValeurDefaut takes 909 for
		/// it.
		/// </summary>
		Interventions_FacturationMainOeuvre = 24,
		Interventions_FacturationBS = 25,
		Interventions_FacturationDF = 26,
		Interventions_FacturationVehicule = 27,
		Interventions_FacturationLivraisonAR = 28,
		Interventions_FacturationLivraisonPE = 29,
		Interventions_FacturationPrets = 30,
		/// <summary>
		/// Compta_NumeroOS is also read under the name GenerationNumeroOS.
		/// </summary>
		Compta_NumeroOS = 75,
		Interventions_NatureActiviteObligatoire = 112,
		Taches_TypeActiviteObligatoire = 113,
		ModeGestionTauxHoraire = 149,
		MainDOeuvreDecimale = 151,
		CodeTauxTVA = 155,
		ParcAuto_LibelleCodeParc = 157,
		BBD_DescriptionDeLaBase = 206,
		CodeBarreScannerMatriculeAgent = 209,
		CodeBarreScannerReferenceFabriquant = 210,
		ParcAuto_MainDOeuvreDecimale = 224,
		CONTACT_ContactIntervention = 244,
		AdresseCodePostalParDefaut = 245,
		AdresseVilleParDefaut = 246,
		PatrimoineLibelleCodeMairie = 247,
		ServiceGestionnaireObligatoireSurDemandefourniture = 282,

		Interventions_EquipementObligatoire = 373,
		Taches_NatureActiviteObligatoire = 380,
		OrdresDeReparation_NatureActiviteObligatoire = 381,

		Intervention_PasserLesInterventionsEnCoursLorsDeLaCreationDesBonsDeTravaux = 400,
		DateDeLivraisonObligatoireDF = 408,
		DemandeurObligatoireDF = 409,
		RetirantObligatoireBS = 453,
		RetirantObligatoireLIV = 454,
		BonsDeTravaux_TypeActiviteObligatoire = 481,
		CodeBarres_ChaqueMagasinierDoitSynchroniserSesScans = 496,
		CodeBarres_AuthentificationDesAgentsSurLeCodeBarre = 497,
		CodeBarres_UtiliserCodeInterneEquipement = 507,
		Patrimoine_OrdreAffichageVehicule = 529,
		CONTACT_ContactOR = 548,
		CodeBarres_UtiliserCodeAnalytiqueService = 555,
		Interventions_AfficherGeoLocalisationLieuIntervention = 557,
		/// <summary>
		/// SMTP connection keys 562 to 566; each has two or three further names below, and all of
		/// them read the same row.
		/// </summary>
		SmtpHost = 562,
		SmtpPort = 563,
		SmtpEnableSsl = 564,
		SmtpUser = 565,
		SmtpPassword = 566,
		ActiverJournalEvenements = 596,
		CodeBarres_ScannerBSsurDF = 614,
		/// <summary>
		/// The alert keys 670, 671, 684 and 685 are declared before 654 and 655; declaration order
		/// has no effect here because each member carries an explicit number.
		/// </summary>
		DalrozoWebAlerteControleObservateurHeureDebut = 670,
		DalrozoWebAlerteControleObservateurActif = 671,
		DalrozoWebAlerteControleObjetMail = 684,
		DalrozoWebAlerteControleCorpsMail = 685,
		SmtpGestionExpediteurMailUnique = 654,
		SmtpExpediteurAdresseMailUnique = 655,
		CONTACT_ContactORRoleAgent = 669,
		SmtpExpediteurNomMailUnique = 686,
		ScannerCaracteristiqueIdenfiantSurLesInventairesMobiliers = 688,
		Activer_evaluation_equipement = 728,
		V6_UrlServeur = 736,
		MAG_AutoriserLaNumerotationDesArticlesConsommables = 757,
		PermettreLesSortiesSurLesEntreesDeStock = 787,
		GenererPretSurSortieEtReintregrationSurBTStock = 806,
		TypeScanPatrimoineRFID = 810,
		/// <summary>
		/// The member keeps its lowercase prefix; renaming it changes what Enum.Parse and
		/// Enum.ToString use for this key.
		/// </summary>
		eDALROZO6_GestionCalculNotation=818,
		ActiverEnvoisDeMailsViaEDalrozoV6 = 839,

		/// <summary>
		/// Keys added later take 900-921. They must match the Id of their setting row.
		/// </summary>
		ApplicationName = 900,
		/// <summary>
		/// Default task billing flags 901 to 907 follow the order of the intervention keys 24 to
		/// 30: MainOeuvre, BS, DF, Vehicule, LivraisonAR, LivraisonPE, Pret.
		/// </summary>
		TacheFacturationMainOeuvreValeurDefaut = 901,
		TacheFacturationBSValeurDefaut = 902,
		TacheFacturationDFValeurDefaut = 903,
		TacheFacturationVehiculeValeurDefaut = 904,
		TacheFacturationLivraisonARValeurDefaut = 905,
		TacheFacturationLivraisonPEValeurDefaut = 906,
		TacheFacturationPretValeurDefaut = 907,
		NumeroParcMateriel = 908,
		OrdresDeReparationFactPretValeurDefaut = 909,
		UTILISATEUR_GESTIONNAIRE_INTERVENTION = 910,
		BT_DEMANDEFOURNITURE_Active = 911,
		PARM_ACTIV_CODEGEST = 912,
		VarianteId = 913,
		RLC_CONTROLE_UTILISER_PREMIERE_REFERENCE = 914,
		RLC_RETOURS_SANS_ETIQUETTE = 915,
		CheminRacineDesPiecesJointesAnother = 916,
		dossier_pieces_jointes_plans = 917,
		GestionCMBox = 918,
		LibelleMonAsterCourt = 919,
		UtiliserDalrozoV6 = 920,
		DalrozoV6RecalculerEvalution = 921,

		/// <summary>
		/// Compared with ConfigurationUtilisateur.CodeParametre, so it takes the number of the per-user mail
		/// subscription key, ParametreConfigUtilisateur.Alertes_AbonnementMail (300).
		/// </summary>
		NotificationsEmailViaDalrozo = 300,

		/// <summary>
		/// Other names for existing keys; they read the same setting rows.
		/// </summary>
		MessagerieSmtpServer = SmtpHost,
		/// <summary>
		/// SmtpServeur and EnvoyerMailSmtpServeurAdresse equal SmtpHost (562); Enum.GetValues lists
		/// such a value once per name, so loops over it see duplicates.
		/// </summary>
		SmtpServeur = SmtpHost,
		EnvoyerMailSmtpServeurAdresse = SmtpHost,
		MessagerieSmtpPort = SmtpPort,
		EnvoyerMailSmtpServeurPort = SmtpPort,
		MessagerieConnexionSecurisee = SmtpEnableSsl,
		Ssl = SmtpEnableSsl,
		EnvoyerMailSmtpServeurIsSSLEnabled = SmtpEnableSsl,
		MessagerieSmtpUsername = SmtpUser,
		SmtpNomUtilisateur = SmtpUser,
		EnvoyerMailSmtpServeurLogin = SmtpUser,
		MessagerieSmtpPasswordSerialization = SmtpPassword,
		SmtpMotDePasse = SmtpPassword,
		EnvoyerMailSmtpServeurPassword = SmtpPassword,
		MessagerieNomEmetteurActif = SmtpGestionExpediteurMailUnique,
		SenderEmailActif = SmtpGestionExpediteurMailUnique,
		EnvoyerMailPersonnaliser = SmtpGestionExpediteurMailUnique,
		SenderEmail = SmtpExpediteurAdresseMailUnique,
		EnvoyerMailAdresse = SmtpExpediteurAdresseMailUnique,
		MessagerieNomEmetteur = SmtpExpediteurNomMailUnique,
		SenderName = SmtpExpediteurNomMailUnique,
		EnvoyerMailDisplayName = SmtpExpediteurNomMailUnique,
		/// <summary>
		/// Both names read 839, ActiverEnvoisDeMailsViaEDalrozoV6.
		/// </summary>
		NotificationsEmailViaInterfaceeV6 = ActiverEnvoisDeMailsViaEDalrozoV6,
		EnvoyerMailJeton = ActiverEnvoisDeMailsViaEDalrozoV6,
		EnvoyerMailObjet = DalrozoWebAlerteControleObjetMail,
		EnvoyerMailCorps = DalrozoWebAlerteControleCorpsMail,
		AlerteObservateurHeureEnvoiMail = DalrozoWebAlerteControleObservateurHeureDebut,
		AlerteObservateurActif = DalrozoWebAlerteControleObservateurActif,
		GenerationNumeroOS = Compta_NumeroOS,
		/// <summary>
		/// These repair order default names point at the flags 15 to 20, so they share rows with
		/// the OrdresDeReparation_Facturation keys; only the loan default has its own number, 909.
		/// </summary>
		OrdresDeReparationFactMainOeuvreValeurDefaut = OrdresDeReparation_FacturationMainOeuvre,
		OrdresDeReparationFactBSDefaut = OrdresDeReparation_FacturationBS,
		OrdresDeReparationFactDFDefaut = OrdresDeReparation_FacturationDF,
		OrdresDeReparationFactVehiculeValeurDefaut = OrdresDeReparation_FacturationVehicule,
		OrdresDeReparationFactLivraisonARValeurDefaut = OrdresDeReparation_FacturationLivraisonAR,
		OrdresDeReparationFactLivraisonPEValeurDefaut = OrdresDeReparation_FacturationLivraisonPE,
		/// <summary>
		/// The unprefixed Facturation names belong to interventions (24 to 30); LivraisonAR and
		/// LivraisonPE each have two spellings that read the same row.
		/// </summary>
		FacturationMainOeuvreValeurDefaut = Interventions_FacturationMainOeuvre,
		FacturationBSDefaut = Interventions_FacturationBS,
		FacturationDFDefaut = Interventions_FacturationDF,
		FacturationVehiculeValeurDefaut = Interventions_FacturationVehicule,
		FacturationLivraisonARValeurDefaut = Interventions_FacturationLivraisonAR,
		FacturationLivrRAValeurDefaut = Interventions_FacturationLivraisonAR,
		FacturationLivraisonPEValeurDefaut = Interventions_FacturationLivraisonPE,
		FacturationLivrPEValeurDefaut = Interventions_FacturationLivraisonPE,
		FacturationPretValeurDefaut = Interventions_FacturationPrets,
		RepertoireDesPiecesJointes = RepertoirePiecesJointes,
		/// <summary>
		/// Both names read 529; the per-user counterpart
		/// ParametreConfigUtilisateur.Patrimoine_OrdreAffichageVehicule is 39, so a cast between
		/// the two enums changes the key.
		/// </summary>
		ModeAffichageVehiculeParDefault = Patrimoine_OrdreAffichageVehicule,
		ModeAffichageVehicule = Patrimoine_OrdreAffichageVehicule,
		ObligatoriteTypeActiviteSaisieBT = Taches_TypeActiviteObligatoire,
		ObligatoriteNatureActiviteSaisieBT = Taches_NatureActiviteObligatoire,
		TravauxActiviteTypeObligatoire = BonsDeTravaux_TypeActiviteObligatoire,
		OrdreDeReparationControlerNatureActiviteIdNonVide = OrdresDeReparation_NatureActiviteObligatoire,
		/// <summary>
		/// These FicheIntervention names read the obligation flags 5 and 112.
		/// </summary>
		FicheInterventionControleTiersGestionnairePresentConfigUtilisateur = Interventions_ServiceGestionnaireObligatoire,
		FicheInterventionControleNatureActivitePresentConfigUtilisateur = Interventions_NatureActiviteObligatoire,
		PC_JOURNAUX_ACTIVATION = ActiverJournalEvenements,
		/// <summary>
		/// DalrozoV6Uri reads 736, the V6_UrlServeur row.
		/// </summary>
		DalrozoV6Uri = V6_UrlServeur,
		NumeroParc = ParcAuto_LibelleCodeParc,
		/// <summary>
		/// ATLPADroitACES and ATLPARoleTiersContactAuto reuse 548 and 669, the CONTACT_ContactOR
		/// and CONTACT_ContactORRoleAgent keys.
		/// </summary>
		ATLPADroitACES = CONTACT_ContactOR,
		ATLPARoleTiersContactAuto = CONTACT_ContactORRoleAgent
    }
}
