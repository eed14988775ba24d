namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Codes de séquences (essentiellement utilisées dans l'admin pour la gestion des sequences
    /// </summary>
    public enum CodeSequence : int
    {
        /// <summary>
        /// None vaut 0 et ne désigne aucune séquence. Les membres ne sont pas triés par valeur :
        /// Signature (432) précède SPCPrise (210), et les contrats d'assurance (91, 212 à 214)
        /// apparaissent vers la fin. Seul le nombre compte, jamais la position, donc un ajout doit
        /// choisir une valeur absente de toute la liste et pas seulement du voisinage. Le membre
        /// Qualification porte un commentaire qui suit un autre nom. Les séquences du journal
        /// d'événements (401, 402) et des libellés de patrimoine (516, 517) vont par paires
        /// consécutives, entité puis lignes ou détail. Une valeur modifiée ferait lire ou
        /// incrémenter la séquence d'une autre table.
        /// </summary>
        None = 0,

        /// <summary>
        /// Interventions
        /// </summary>
        Interventions = 28,

        /// <summary>
        /// NaturePatrimoine
        /// </summary>
        NaturePatrimoine = 39,

        /// <summary>
        /// Patrimoine
        /// </summary>
        Patrimoine = 41,

        /// <summary>
        /// Tiers
        /// </summary>
        Tiers = 43,

        /// <summary>
        /// TiersRole
        /// </summary>
        TiersRole = 47,

        /// <summary>
        /// TypeAdresse
        /// </summary>
        TypeAdresse = 49,

        /// <summary>
        /// TiersAdresse
        /// </summary>
        TiersAdresse = 50,

        /// <summary>
        /// Adresse
        /// </summary>
        Adresse = 51,

        /// <summary>
        /// TiersAffectation
        /// </summary>
        TiersAffectation = 52,

        /// <summary>
        /// NatureTiers
        /// </summary>
        NatureTiers = 55,

        /// <summary>
        /// PatrimoineAdresse
        /// </summary>
        PatrimoineAdresse = 60,

        /// <summary>
        /// PatrimoineAffectation
        /// </summary>
        PatrimoineAffectation = 62,

        /// <summary>
        /// TiersService
        /// </summary>
        TiersService = 63,

        /// <summary>
        /// TiersAgent
        /// </summary>
        TiersAgent = 64,

        /// <summary>
        /// TiersCollectivite
        /// </summary>
        TiersCollectivite = 65,

        /// <summary>
        /// PatrimoineElementDeclaratif
        /// </summary>
        PatrimoineElementDeclaratif = 72,

        /// <summary>
        /// ElementValeurCaracteristique
        /// </summary>
        ElementValeurCaracteristique = 73,

        /// <summary>
        /// TiersValeurCaracteristique
        /// </summary>
        TiersValeurCaracteristique = 76,

        /// <summary>
        /// BonsDeTravaux
        /// </summary>
        BonsDeTravaux = 77,

        /// <summary>
        /// HeureAgent
        /// </summary>
        HeureAgent = 78,

        /// <summary>
        /// BonsRoleTiers
        /// </summary>
        BonsRoleTiers = 82,

        /// <summary>
        /// InterventionControle
        /// </summary>
        InterventionControle = 87,

        /// <summary>
        /// InterventionControlePointAVerifier
        /// </summary>
        InterventionControlePointAVerifier = 88,

        /// <summary>
        /// OrdresDeReparation
        /// </summary>
        OrdresDeReparation = 89,

        /// <summary>
        /// EquipementValeurCaracteristique
        /// </summary>
        EquipementValeurCaracteristique = 94,

        /// <summary>
        /// Classification
        /// </summary>
        Classification = 95,

        /// <summary>
        /// PatrimoineClassification
        /// </summary>
        PatrimoineClassification = 96,

        /// <summary>
        /// InterventionPatrimoine
        /// </summary>
        InterventionPatrimoine = 97,

        /// <summary>
        /// PiecesJointes
        /// </summary>
        PiecesJointes = 100,

        /// <summary>
        /// DiversFourniture
        /// </summary>
        DiversFourniture = 123,

        /// <summary>
        /// HeureVehicule
        /// </summary>
        HeureVehicule = 127,

        /// <summary>
        /// NatureService
        /// </summary>
        NatureService = 139,

        /// <summary>
        /// QualificationAuto
        /// </summary>
        Qualification = 142,

        /// <summary>
        /// TypeDeVoie
        /// </summary>
        TypeDeVoie = 153,

        /// <summary>
        /// Taches
        /// </summary>
        Taches = 163,

        /// <summary>
        /// DemandeFourniture
        /// </summary>
        DemandeFourniture = 173,

        /// <summary>
        /// DemandeFournitureLigne
        /// </summary>
        DemandeFournitureLigne = 174,

        /// <summary>
        /// BonsFacturation
        /// </summary>
        BonsFacturation = 175,

        /// <summary>
        /// UtilisateursConnectes
        /// </summary>
        UtilisateursConnectes = 192,

        /// <summary>
        /// Signature
        /// </summary>
        Signature = 432,

        /// <summary>
        /// SPCPrise
        /// </summary>
        SPCPrise = 210,

        /// <summary>
        /// Civilites
        /// </summary>
        Civilites = 234,

        /// <summary>
        /// FFTarificationNature
        /// </summary>
        FFTarificationNature = 262,

        /// <summary>
        /// FFConsommationType
        /// </summary>
        FFConsommationType = 263,
        
        /// <summary>
        /// FFReleve
        /// </summary>
        FFReleve = 264,

        /// <summary>
        /// FFVentilConso
        /// </summary>
        FFVentilConso = 266,

        /// <summary>
        /// ValeurCaracteristiqueReleve
        /// </summary>
        ValeurCaracteristiqueReleve = 433,

        /// <summary>
        /// RoleTiersAlerteControle
        /// </summary>
        RoleTiersAlerteControle = 446,

        /// <summary>
        /// RoleTiersAlerteControleLog
        /// </summary>
        RoleTiersAlerteControleLog = 447,

        /// <summary>
        /// ApplicationInformation
        /// </summary>
        ApplicationInformation = 469,

        /// <summary>
        /// MobileLog
        /// </summary>
        MobileLog = 471,

        /// <summary>
        /// Contrats d'Assurance
        /// </summary>
        ContratAssurance = 91,

        /// <summary>
        /// Exercices d'Assurance
        /// </summary>
        ContratAssuranceExercice = 213,

        /// <summary>
        /// Franchises d'Assurance
        /// </summary>
        ContratAssuranceFranchise = 214,

        /// <summary>
        /// Patrimoines assurés
        /// </summary>
        ContratAssurancePatrimoine = 212,

        /// <summary>
        /// Journal d'evenements
        /// </summary>
        JournalEvenement = 401,
        /// <summary>
        /// Journal d'evenements lignes
        /// </summary>
        JournalEvenement_Ligne = 402,

        /// <summary>
        /// Libellé patrimoine
        /// </summary>
        LibellePatrimoine = 516,
        /// <summary>
        /// Libellé détail du patrimoine
        /// </summary>
        LibellePatrimoineDetail = 517,

        /// <summary>
        /// Autre nom de Interventions : Interventions
        /// </summary>
        Intervention = Interventions,
        /// <summary>
        /// Autre nom de NaturePatrimoine : NaturePatrimoine
        /// </summary>
        NATURE_PATRIMOINE = NaturePatrimoine,
        /// <summary>
        /// Autre nom de Patrimoine : Patrimoine (espaces verts, voiries)
        /// </summary>
        PATRIMOINE = Patrimoine,
        /// <summary>
        /// Autre nom de Patrimoine : Patrimoine (bâtiments)
        /// </summary>
        Patrimoine_Batiments = Patrimoine,
        /// <summary>
        /// Autre nom de Tiers : Tiers
        /// </summary>
        TIERS = Tiers,
        /// <summary>
        /// Autre nom de TiersRole : TiersRole
        /// </summary>
        TIERSROLE_AFFECTATION = TiersRole,
        /// <summary>
        /// Autre nom de PatrimoineAdresse : PatrimoineAdresse
        /// </summary>
        Patrimoine_Adresses = PatrimoineAdresse,
        /// <summary>
        /// Autre nom de PatrimoineAffectation : PatrimoineAffectation
        /// </summary>
        PATRIMOINE_AFFECTATIONS = PatrimoineAffectation,
        /// <summary>
        /// Autre nom de PatrimoineElementDeclaratif : PatrimoineElementDeclaratif
        /// </summary>
        PATRIMOINE_EDA = PatrimoineElementDeclaratif,
        /// <summary>
        /// Autre nom de ElementValeurCaracteristique : ElementValeurCaracteristique
        /// </summary>
        PATRIMOINE_EVCT = ElementValeurCaracteristique,
        /// <summary>
        /// Autre nom de TiersValeurCaracteristique : TiersValeurCaracteristique
        /// </summary>
        ValeurCaracteristique = TiersValeurCaracteristique,
        /// <summary>
        /// Autre nom de BonsDeTravaux : BonsDeTravaux
        /// </summary>
        BonDeTravaux = BonsDeTravaux,
        /// <summary>
        /// Autre nom de InterventionControle : InterventionControle
        /// </summary>
        Controles = InterventionControle,
        /// <summary>
        /// Autre nom de OrdresDeReparation : OrdresDeReparation
        /// </summary>
        SequenceOrdreDeReparation = OrdresDeReparation,
        /// <summary>
        /// Autre nom de EquipementValeurCaracteristique : EquipementValeurCaracteristique
        /// </summary>
        PATRIMOINE_EQUIPEMENT_CARACT = EquipementValeurCaracteristique,
        /// <summary>
        /// Autre nom de Classification : Classification
        /// </summary>
        Patrimoine_Classifications = Classification,
        /// <summary>
        /// Autre nom de InterventionPatrimoine : InterventionPatrimoine
        /// </summary>
        PatrimoineIntervention = InterventionPatrimoine,
        /// <summary>
        /// Autre nom de PiecesJointes : PiecesJointes
        /// </summary>
        PIECEJOINTE = PiecesJointes,
        /// <summary>
        /// Autre nom de TypeDeVoie : TypeDeVoie
        /// </summary>
        TYPE_DE_VOIE = TypeDeVoie,
        /// <summary>
        /// Autre nom de Taches : Taches (bâtiment)
        /// </summary>
        TACHEBATIMENT = Taches,
        /// <summary>
        /// Autre nom de Taches : Taches (espace vert)
        /// </summary>
        EspaceVert = Taches,
        /// <summary>
        /// Autre nom de Taches : Taches (voirie)
        /// </summary>
        TacheVoirie = Taches,
        /// <summary>
        /// Autre nom de BonsFacturation : BonsFacturation
        /// </summary>
        BONSFACTURATION = BonsFacturation,
        /// <summary>
        /// Autre nom de UtilisateursConnectes : UtilisateursConnectes
        /// </summary>
        UtilisateurConnecteId = UtilisateursConnectes,
        /// <summary>
        /// Autre nom de ValeurCaracteristiqueReleve : ValeurCaracteristiqueReleve
        /// </summary>
        VALEUR_CARACTERISTIQUE_RELEVE = ValeurCaracteristiqueReleve,
        /// <summary>
        /// Autre nom de ContratAssurance : Contrats d'Assurance
        /// </summary>
        CONTRATASSURANCE = ContratAssurance,
        /// <summary>
        /// Autre nom de ContratAssuranceExercice : Exercices d'Assurance
        /// </summary>
        CONTRATASSURANCE_EXERCICE = ContratAssuranceExercice,
        /// <summary>
        /// Autre nom de ContratAssuranceFranchise : Franchises d'Assurance
        /// </summary>
        CONTRATASSURANCE_FRANCHISE = ContratAssuranceFranchise,
        /// <summary>
        /// Autre nom de ContratAssurancePatrimoine : Patrimoines assurés
        /// </summary>
        CONTRATASSURANCE_PATRIMOINE = ContratAssurancePatrimoine,
        /// <summary>
        /// Autre nom de JournalEvenement_Ligne : Journal d'evenements lignes
        /// </summary>
        JournalEvenementLigne = JournalEvenement_Ligne,
        /// <summary>
        /// Autre nom de LibellePatrimoine : Libellé patrimoine
        /// </summary>
        RHLPTypePatrimoine = LibellePatrimoine,
        /// <summary>
        /// Autre nom de LibellePatrimoineDetail : Libellé détail du patrimoine
        /// </summary>
        RHLibPatDetail = LibellePatrimoineDetail
    }
}
