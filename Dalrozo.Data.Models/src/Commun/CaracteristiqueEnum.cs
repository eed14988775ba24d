/*
 * Fixed int identifiers for the system characteristics, grouped by name prefix into numeric
 * ranges: Agent from 1, DiversTiers at 80, Batiment from 100, EspaceVert from 200, Voirie from
 * 300, CarteGrise and Vehicule from 400, Pret groups from 500, ArticleFleurissement from 600,
 * ArticleClef, MC6 and Releve from 650, and the POTEAUX, COFFRETS and LUMINAIRES block from 700.
 * Every member has an explicit value, so the number, not the position in the list, is what gets
 * compared or stored. A new member needs a number not yet used, because C# accepts two names with
 * the same value without any error.
 */
namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Les caractéristiques des éléments pour la gestion des caractéristiques systèmes (spéciales)
    /// L'ordre de la liste doit être le même que dans la base de données. 
    /// </summary>
    public enum CaracteristiqueEnum
    {
        /// <summary>
        /// Agent measurements take 1 to 9 in a row; 10 to 19 are not assigned.
        /// </summary>
        AgentTaille = 1,
        AgentPointure = 2,
        AgentTourDePoitrine = 3,
        AgentTourDeTaille = 4,
        AgentCeinture = 5,
        AgentTailleMain = 6,
        AgentTourDeTete = 7,
        AgentTourDeCou = 8,
        AgentCarrure = 9,

        /// <summary>
        /// Agent dates and counts start again at 20, and the driving licence fields below continue
        /// the same run up to 29.
        /// </summary>
        AgentDateEmbauche = 20,
        AgentDateDepart = 21,
        AgentMotifDepart = 22,
        AgentDateNaissance = 23,
        AgentNbreEnfant = 24,
        
        AgentPermisDeConduireNumeroDePermis = 25,
        AgentPermisDeConduireDateDuPermis = 26,
        AgentPermisDeConduireNombreDePoints = 27,
        AgentPermisDeConduireDateDerniereVisiteMedicale = 28,
        AgentPermisDeConduireDelivrePar = 29,

        /// <summary>
        /// DiversTiers has a single entry, 80, well below the Batiment range.
        /// </summary>
        DiversTiersDateNaissance = 80,

        /// <summary>
        /// Batiment takes 100 to 108, then continues at 120 and at 150, and runs from 159 up to 183
        /// without a break.
        /// </summary>
        BatimentNotaire = 100,
        BatimentTelNotaire = 101,
        BatimentVendeur = 102,
        BatimentModeAchat = 103,
        BatimentNoPermisConstruire = 104,
        BatimentNoPermisDemolir = 105,
        BatimentCommentaire = 106,
        BatimentCodeSIG = 107,
        BatimentUrlSIG = 108,

        /// <summary>
        /// 124 is skipped: BatimentInfoCadastre is 123 and BatimentSurfaceTerrain is 125.
        /// </summary>
        BatimentDateCreation = 120,
        BatimentDateMiseAJour = 121,
        BatimentNoCadastre = 122,
        BatimentInfoCadastre = 123,
        BatimentSurfaceTerrain = 125,
        BatimentSHON = 126,
        BatimentSHOB = 127,
        BatimentSurfaceUtile = 128,
        BatimentSurfacePlancher = 129,
        BatimentNbreBatiments = 130,
        BatimentNbreNiveaux = 131,
        BatimentNbreSalles = 132,
        BatimentVolume = 133,
        BatimentVolumeChauffe = 134,
        BatimentAffectataires = 135,

        BatimentDescription = 150,
        BatimentConditionIntervention = 151,
        BatimentPresenceAmiante = 152,
        BatimentPresenceAlarme = 153,
        BatimentDescriptionAmiante = 154,

        /// <summary>
        /// The ERP fields run from 159 to 176 with no gaps.
        /// </summary>
        BatimentERPEtablissementRecevantDuPublic = 159,
        BatimentERPCode = 160,
        BatimentERPType = 161,
        BatimentERPCategorie = 162,
        BatimentERPExploitant = 163,
        BatimentERPPersonnel = 164,
        BatimentERPPublic = 165,
        BatimentERPCapaciteAccueilTheorique = 166,
        BatimentERPCapaciteAccueilReelle = 167,
        BatimentERPDateDerniereVisite = 168,
        BatimentERPDateProchaineVisite = 169,
        BatimentERPPeriodiciteVisite = 170,
        BatimentERPDateDeLArrete = 171,
        BatimentERPDateNotificationDeLArrete = 172,
        BatimentERPTypeDeLArrete = 173,
        BatimentERPAvisDeLaCommission = 174,
        BatimentERPConformite = 175,
        BatimentERPPrescriptions = 176,
        /// <summary>
        /// Batiment has two coordinate pairs with different values, X/Y at 177–178 and
        /// Latitude/Longitude at 182–183. EspaceVert and Voirie follow the same pattern, so each
        /// pair is read and written under its own key.
        /// </summary>
        BatimentCoordonnéeX = 177,
        BatimentCoordonnéeY = 178,

        BatimentRendementChauffeGaz = 179,
        BatimentCoefIntermitence = 180,
        BatimentRendementChauffeElec = 181,
        BatimentLatitude = 182,
        BatimentLongitude = 183,

        /// <summary>
        /// EspaceVert uses 200 to 208, and Voirie below uses 300 to 309, both with no gaps.
        /// </summary>
        EspaceVertConditionIntervention = 200,
        EspaceVertDatePlantation = 201,
        EspaceVertDescription = 202,
        EspaceVertCodeSIG = 203,
        EspaceVertUrlSIG = 204,
        EspaceVertCoordonnéeX = 205,
        EspaceVertCoordonnéeY = 206,
        EspaceVertLatitude = 207,
        EspaceVertLongitude = 208,

        VoirieConditionIntervention = 300,
        VoirieDescription = 301,
        VoirieDateCreation = 302,
        VoirieDateRemiseALaVille = 303,
        VoirieCodeSIG = 304,
        VoirieUrlSIG = 305,
        VoirieCoordonnéeX = 306,
        VoirieCoordonnéeY = 307,
        VoirieLatitude = 308,
        VoirieLongitude = 309,

        /// <summary>
        /// CarteGrise fields form one unbroken block from 400 to 439.
        /// </summary>
        CarteGriseDateDuCerticat = 400,
        CarteGriseDateDePremiereImmatriculation = 401,
        CarteGriseMarque = 402,
        CarteGriseType = 403,
        CarteGriseCodeNationalIdentificationDuType = 404,
        CarteGriseModele = 405,
        CarteGriseSousModele = 406,
        CarteGriseNumeroIdentificationVehicule = 407,
        CarteGriseMasseEnChargeMaximaleTechniquementAdmissible = 408,
        CarteGriseMasseEnChargeMaximaleAdmissibleDuVehicule = 409,
        CarteGriseMasseEnChargeMaximaleAdmissibleDeLEnsemble = 410,
        CarteGriseMasseVehiculeAvecCarrosserieEtDispositifDAttelage = 411,
        CarteGrisePoidsAVideNational = 412,
        CarteGriseCategorieDuVehiculeCE = 413,
        CarteGriseGenreNational = 414,
        CarteGriseCarrosserieCE = 415,
        CarteGriseCarrosserieDesignationNationale = 416,
        CarteGriseCylindree = 417,
        CarteGrisePuissanceNetteMaximale = 418,
        CarteGrisePuissanceAdministrativeNationale = 419,
        CarteGriseRapportPuissanceMasse = 420,
        CarteGriseNombreDePlacesAssises = 421,
        CarteGriseNombreDePlacesDebout = 422,
        CarteGriseNiveauSonoreALArret = 423,
        CarteGriseVitesseDuMoteur = 424,
        CarteGriseCO2 = 425,
        CarteGriseNumeroDuDocument = 426,
        /// <summary>
        /// The names with an underscore suffix continue the same run, from 427 to 439.
        /// </summary>
        CarteGrise_C1 = 427,
        CarteGrise_C3 = 428,
        CarteGrise_C4a = 429,
        CarteGrise_K = 430,
        CarteGrise_V9 = 431,
        CarteGrise_X1 = 432,
        CarteGrise_Y1 = 433,
        CarteGrise_Y2 = 434,
        CarteGrise_Y3 = 435,
        CarteGrise_Y4 = 436,
        CarteGrise_Y5 = 437,
        CarteGrise_Y6 = 438,
        CarteGrise_P3 = 439,

        /// <summary>
        /// Vehicule fields start at 440, right after the last CarteGrise value.
        /// </summary>
        VehiculeConsommationTheorique = 440,
        VehiculeCapaciteReservoirPrincipal = 441,
        VehiculeConsommationTheorique2 = 442,
        VehiculeCapaciteReservoirSecondaire = 443,
        VehiculeConsoTheorHuile = 444,
        VehiculeCapaciteCarterMoteur = 445,
        VehiculeDureeDeGarantie = 446,
        VehiculeNumeroDesClefs = 447,
        VehiculeMoteursEtCarburantsAnnexes = 448,
        VehiculeConditionsDUsage = 449,
        VehiculeReferenceConstructeur = 450,
        VehiculeNumeroDePlaqueOvale = 451,
        VehiculeNumeroDeChassis = 452,
        VehiculeNumeroDeMoteur = 453,
        VehiculeMoteur = 454,
        VehiculeDateFinDeGarantie = 455,
        VehiculeInterfaceEnginAPrendreEnCompte = 456,
        VehiculeInterfaceEnginTypeEngin = 457,
        VehiculeInterfaceEnginDateDuTransfert = 458,
        VehiculeInterfaceEnginDonneesTransferees = 459,
        VehiculeMailConvocation = 460,
        VehiculeAventageEnNature = 461,
        VehiculeAExporter = 462,
        VehiculeInterfaceEnginLongueurEngin = 463,
        VehiculeInterfaceEnginLargeurEngin = 464,
        /// <summary>
        /// 465 is unused: LargeurEngin is 464 and HauteurEngin is 466.
        /// </summary>
        VehiculeInterfaceEnginHauteurEngin = 466,
        VehiculeInterfaceEnginPTACEngin = 467,

        /// <summary>
        /// Article interface values 468 to 471 sit between two Vehicule runs, and
        /// VehiculeInterfaceEnginRFGIEngin picks up at 472. A prefix therefore does not mark a
        /// continuous range.
        /// </summary>
        ArticleInterfaceEnginAPrendreEnCompte = 468,
        ArticleInterfaceEnginTypeEngin = 469,
        ArticleInterfaceEnginDateDuTransfert = 470,
        ArticleInterfaceEnginDonneesTransferees = 471,

        VehiculeInterfaceEnginRFGIEngin = 472,

        /// <summary>
        /// 473 is the only ArticleInterfacePICNAIR value; the two gamme fields follow at 474 and
        /// 475.
        /// </summary>
        ArticleInterfacePICNAIRAPrendreEnCompte = 473,

        DomaineGammeEquipement = 474,
        LibelleGammeEquipement = 475,

        /// <summary>
        /// PretSalles starts at 500; 506 to 509 are not assigned.
        /// </summary>
        PretSalles_NombreDePersonnesAssises = 500,
        PretSalles_NombreDePersonnesDebout = 501,
        PretSalles_SuperficieDePret = 502,
        PretSalles_TypeDeSalle = 503,
        PretSalles_MontantCaution = 504,
        PretSalles_InformationsDePret = 505,

        /// <summary>
        /// 513 is declared before PretMateriel's 510 to 512, while 514 belongs to PretMateriel.
        /// Values from 510 to 516 switch between Pret groups, and the order of declaration does not
        /// follow the numbers.
        /// </summary>
        PretSalles_ConditionsDePret = 513,

        PretMateriel_MontantFactureSiNonReintegre = 510,
        PretMateriel_ConditionsDUtilisation = 511,
        PretMateriel_ConditionsDePret = 512,
        PretMateriel_Observations = 514,

        /// <summary>
        /// PretVehicule takes 515 and 516, the highest values in the 500 range.
        /// </summary>
        PretVehiculeVehiculeCategorie = 515,
        PretVehicule_InformationsDePret = 516,

        /// <summary>
        /// ArticleFleurissementPepiniere runs from 600 to 614; the plain ArticleFleurissement
        /// fields jump to 620 to 623.
        /// </summary>
        ArticleFleurissementPepiniere_FamilleVegetale = 600,
        ArticleFleurissementPepiniere_Floraison = 601,
        ArticleFleurissementPepiniere_DistancePlantation = 602,
        ArticleFleurissementPepiniere_HauteurPotentielle = 603,
        ArticleFleurissementPepiniere_Origine = 604,
        ArticleFleurissementPepiniere_Usage = 605,
        ArticleFleurissementPepiniere_Terrain = 606,
        ArticleFleurissementPepiniere_Interet = 607,
        ArticleFleurissementPepiniere_ExpositionSoleil = 608,
        ArticleFleurissementPepiniere_ExpositionMiOmbre = 609,
        ArticleFleurissementPepiniere_ExpositionOmbre = 610,
        ArticleFleurissementPepiniere_SensibiliteMaladie = 611,
        ArticleFleurissementPepiniere_Collection = 612,
        ArticleFleurissementPepiniere_Nouveaute = 613,
        ArticleFleurissementPepiniere_NomCommun = 614,

        ArticleFleurissement_TypeComposition = 620,
        ArticleFleurissement_TauxPerte = 621,
        ArticleFleurissement_Grammage = 622,
        ArticleFleurissement_NbPlantsM2 = 623,

        /// <summary>
        /// ArticleClef takes 650 to 653, and the MC6 door and lock fields carry on from 654 to 658
        /// without a gap.
        /// </summary>
        ArticleClef_Indice = 650,
        ArticleClef_TypeDeClef = 651,
        ArticleClef_ReferenceDeLaClef = 652,
        ArticleClef_NumeroDeSerie = 653,

        MC6_Porte_Localisation = 654,
        MC6_Porte_TypeFermeture = 655,

        MC6_Serrure_RefCoffre = 656,
        MC6_Serrure_RefCanonInt = 657,
        MC6_Serrure_RefCanonExt = 658,

        /// <summary>
        /// Releve values run from 670 to 675.
        /// </summary>
        ReleveIdentifiantInstallation = 670,
        ReleveIdentifiantModule = 671,
        ReleveIdentifiantCapteur = 672,
        ReleveType = 673,
        ReleveValeur = 674,
        ReleveLibelleCapteur = 675,

        /// <summary>
        /// Coordonnées et image SIG des poteaux, coffrets basse tension et luminaires (types de
        /// patrimoine POTEAU, COFFRET et LUMINAIRE), de 700 à 708 : X porte la latitude, Y la
        /// longitude.
        /// </summary>
        POTEAUX_DCLA_SHAPE_X = 700,
        POTEAUX_DCLA_SHAPE_Y = 701,
        POTEAUX_DCLA_URL_IMAGE_SIG = 702,
        /// <summary>
        /// COFFRETS take 703 to 705 and LUMINAIRES take 706 to 708, each in the same X, Y, image
        /// URL order as POTEAUX.
        /// </summary>
        COFFRETS_BT_DCLA_SHAPE_X = 703,
        COFFRETS_BT_DCLA_SHAPE_Y = 704,
        COFFRETS_BT_URL_IMAGE_SIG = 705,
        LUMINAIRES_PUBLICS_COORDONNEE_X = 706,
        LUMINAIRES_PUBLICS_COORDONNEE_Y = 707,
        LUMINAIRE_URL_IMAGE_SIG = 708,

        /// <summary>
        /// Autres noms des codes SIG du bâtiment, de l'espace vert et de la voirie (107, 203, 304).
        /// </summary>
        CODE_BATIMENT_SIG = BatimentCodeSIG,
        /// <summary>
        /// These names share values with earlier members, so Enum.ToString or Enum.GetName on 107,
        /// 203 or 304 can return either name. Comparing enum values is not affected.
        /// </summary>
        CODE_ESPACE_VERT = EspaceVertCodeSIG,
        CODE_VOIRIE_SIG = VoirieCodeSIG
    }
}
