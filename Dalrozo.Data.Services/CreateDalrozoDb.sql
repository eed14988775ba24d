-- Schéma de la base mobile DALROZO (SQLite), exécuté par DalrozoDbService.GetDatabase dans un fichier neuf
-- avant le chargement des données. Une table par INSERT des chargements, avec leurs colonnes : entier pour
-- les identifiants, états et booléens liés en entier, NUMERIC pour les valeurs liées en décimal, TEXT pour les
-- textes et les dates (yyyy-MM-ddTHH:mm:ss.fff), BLOB pour le contenu des pièces jointes. _id est la clé des
-- tables qui en ont une ; les tables de liens sans _id ont pour clé leur couple d'identifiants, sauf
-- PatrimoinesAdresses dont les lignes ne sont pas dédoublonnées sur ce couple.

CREATE TABLE Articles (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT,
    Number TEXT,
    fAffecter INTEGER,
    UniteDeGestion TEXT,
    Divisibilite INTEGER,
    CodeNatureArticle INTEGER,
    GestionLot INTEGER,
    ArticleModeleId INTEGER,
    fPret INTEGER,
    ReferenceFabriquant TEXT,
    QuantiteEnCommande NUMERIC,
    PrixDeVente NUMERIC,
    TauxDeTVAId INTEGER,
    TypeArticle INTEGER,
    Generique INTEGER,
    HorsStock INTEGER,
    Archive INTEGER
);

CREATE TABLE ArticlesMagasin (
    _id INTEGER PRIMARY KEY,
    ArticleId INTEGER,
    MagasinId INTEGER,
    MagasinLocalisationId INTEGER,
    LibelleLocalisation TEXT,
    LocalisationParDefaut INTEGER,
    QuantiteEnStock NUMERIC
);

CREATE TABLE DemandeFourniture (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Numero TEXT,
    DateDemande TEXT,
    Objet TEXT,
    EtatDemande INTEGER,
    EtatTravaux INTEGER,
    TypeVentil INTEGER,
    PrioriteId INTEGER,
    TiersDemandeurId INTEGER,
    ServiceGestionnaireId INTEGER,
    BonDeTravauxId INTEGER,
    OrdreDeReparationId INTEGER,
    TypePatrimoine INTEGER,
    PatrimoineId INTEGER,
    MagasinId INTEGER,
    Demandeur TEXT,
    DateSouhaitee TEXT
);

CREATE TABLE DemandeFourniturePieceJointe (
    DemandeFournitureId INTEGER,
    PieceJointeId INTEGER,
    PRIMARY KEY (DemandeFournitureId, PieceJointeId)
);

CREATE TABLE DemandeFournitureLigne (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    DemandeFournitureId INTEGER,
    ArticleId INTEGER,
    Designation TEXT,
    QteDemandee NUMERIC,
    QteAcceptee NUMERIC,
    Commentaire TEXT
);

CREATE TABLE PreparationStock (
    _id INTEGER PRIMARY KEY,
    DemandeFournitureId INTEGER,
    NumeroDFO TEXT,
    ArticleMagasinId INTEGER,
    MagasinId INTEGER,
    MagasinierId INTEGER,
    MagasinNumero TEXT,
    NumeroArticle TEXT,
    ArticleId INTEGER,
    Qte NUMERIC,
    BordereauLivLigneDeDemandeId INTEGER,
    NumeroColis TEXT
);

CREATE TABLE PreparationHOM (
    _id INTEGER PRIMARY KEY,
    DemandeFournitureId INTEGER,
    NumeroDFO TEXT,
    ArticleMagasinId INTEGER,
    MagasinId INTEGER,
    MagasinierId INTEGER,
    MagasinNumero TEXT,
    NumeroArticle TEXT,
    ArticleId INTEGER,
    Qte NUMERIC,
    BordereauLivLigneDeDemandeId INTEGER,
    NumeroColis TEXT
);

CREATE TABLE Livreurs (
    _id INTEGER PRIMARY KEY,
    Login TEXT,
    Password TEXT,
    Name TEXT,
    Number TEXT
);

CREATE TABLE PatrimoineArticle (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    ArticleId INTEGER,
    Affecte INTEGER,
    Inventorie INTEGER,
    ArticleMagasinId INTEGER,
    LibelleAffectationCourante TEXT,
    CodeGesti TEXT
);

CREATE TABLE ControlesHOM (
    _id INTEGER PRIMARY KEY,
    ModeleControleId INTEGER,
    PatrimoineId INTEGER,
    NbControlesEffectues INTEGER,
    NbOccurenceMaxi INTEGER
);

CREATE TABLE CauseRebut (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT
);

CREATE TABLE BonInventaireLigne (
    _id INTEGER PRIMARY KEY,
    ArticleId INTEGER,
    NumeroInventaire TEXT,
    PatrimoineIdOrigine INTEGER,
    PatrimoineIdDestination INTEGER,
    Qte NUMERIC,
    Checked INTEGER
);

CREATE TABLE Priorites (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT,
    TypePriorite INTEGER,
    Description TEXT,
    Couleur INTEGER
);

CREATE TABLE NaturesPatrimoine (
    _id INTEGER PRIMARY KEY,
    TypePatrimoine INTEGER,
    LibelleComplet TEXT
);

CREATE TABLE EtatsPatrimoine (
    _id INTEGER PRIMARY KEY,
    TypePatrimoine INTEGER,
    Libelle TEXT
);

CREATE TABLE TypeFrais (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT,
    TauxFrais NUMERIC
);

CREATE TABLE Tiers (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Type INTEGER,
    Numero TEXT,
    Nom TEXT,
    Prenom TEXT,
    AtelierExecutant INTEGER,
    AtelierExecutantOR INTEGER,
    ServiceDemandeur INTEGER,
    ServiceGestionnaire INTEGER
);

CREATE TABLE TiersAgent (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Numero TEXT,
    Nom TEXT,
    Prenom TEXT,
    TauxHoraire NUMERIC,
    QualificationId INTEGER
);

CREATE TABLE FFNatureTarification (
    _id INTEGER PRIMARY KEY,
    TypeTarificationCaracteristiqueListeId INTEGER,
    Libelle TEXT,
    Valide INTEGER
);

CREATE TABLE FFConsommationType (
    _id INTEGER PRIMARY KEY,
    FFNatureTarificationId INTEGER,
    Libelle TEXT,
    UniteDeConsommation TEXT,
    Ordre INTEGER,
    Valide INTEGER
);

CREATE TABLE FFReleve (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Numero TEXT,
    PDCPatrimoineId INTEGER,
    DateReleve TEXT,
    Contact TEXT,
    Observations TEXT
);

CREATE TABLE FFVentilConso (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    FFReleveId INTEGER,
    FFConsommationTypeId INTEGER,
    LibelleTypeConso TEXT,
    IndexFin NUMERIC
);

CREATE TABLE ReleveCompteur (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    NumeroPrise TEXT,
    PetrolierId INTEGER,
    DatePrise TEXT,
    PatrimoineId INTEGER,
    Compteur NUMERIC,
    Observations TEXT
);

CREATE TABLE MenusStock (
    _id INTEGER PRIMARY KEY,
    Enabled INTEGER,
    Habillement INTEGER,
    Outillage INTEGER,
    Materiel INTEGER
);

CREATE TABLE Synchro (
    _id INTEGER PRIMARY KEY,
    Identifiant TEXT,
    DateDerniereSynchronisation TEXT
);

CREATE TABLE Parametres (
    _id INTEGER PRIMARY KEY,
    Synchronise INTEGER,
    AgentId INTEGER,
    IsBusinessGeographicEnabled INTEGER,
    IsAgentMagasinier INTEGER,
    NomUtilisateurDalrozo TEXT
);

CREATE TABLE ConfigurationApplication (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    ValeurTexte TEXT,
    ValeurBool NUMERIC,
    ValeurInt INTEGER,
    ValeurReel NUMERIC
);

CREATE TABLE ConfigurationUtilisateur (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    ValeurTexte TEXT,
    ValeurBool NUMERIC,
    ValeurInt INTEGER
);

CREATE TABLE Actions (
    _id INTEGER PRIMARY KEY,
    Fonction INTEGER,
    TypeAction INTEGER,
    Valeur1 NUMERIC,
    Valeur2 NUMERIC,
    Valeur3 NUMERIC
);

CREATE TABLE Menus (
    _id INTEGER PRIMARY KEY
);

CREATE TABLE TypesDActivite (
    _id INTEGER PRIMARY KEY,
    LibelleComplet TEXT,
    ParcAuto NUMERIC,
    UniteTravaux TEXT
);

CREATE TABLE NaturesDActivite (
    _id INTEGER PRIMARY KEY,
    LibelleComplet TEXT,
    Archive NUMERIC,
    Autorise NUMERIC
);

CREATE TABLE Projet (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT,
    Numero TEXT,
    EtatTravaux INTEGER
);

CREATE TABLE NaturesDesTravaux (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT
);

CREATE TABLE ObjetsDesInterventions (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT
);

CREATE TABLE TypesHeure (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT
);

CREATE TABLE HeuresSupplementaires (
    _id INTEGER PRIMARY KEY,
    Taux NUMERIC,
    Libelle TEXT
);

CREATE TABLE EtatsControles (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT,
    CategorieEtatsId INTEGER
);

CREATE TABLE CategoriesCaracteristique (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT,
    TypePatrimoine INTEGER,
    Ordre INTEGER,
    Actif INTEGER
);

CREATE TABLE GroupesCaracteristique (
    _id INTEGER PRIMARY KEY,
    CategorieId INTEGER,
    Libelle TEXT,
    Ordre INTEGER
);

CREATE TABLE CaracteristiqueListes (
    _id INTEGER PRIMARY KEY,
    CaracteristiqueId INTEGER,
    ParentId INTEGER,
    Libelle TEXT
);

CREATE TABLE Caracteristiques (
    _id INTEGER PRIMARY KEY,
    CaracteristiquePereId INTEGER,
    CategorieId INTEGER,
    TypeValeurCaracteristique INTEGER,
    Libelle TEXT,
    Ordre INTEGER,
    Identifiant INTEGER,
    Unite TEXT,
    Obligatoire NUMERIC,
    ModeleCaracteristiqueId INTEGER,
    Releve NUMERIC,
    Actif NUMERIC,
    GroupeId INTEGER
);

CREATE TABLE CaracteristiqueValeurDefaut (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    ElementDeclaratifId INTEGER,
    CaracteristiqueId INTEGER,
    CaracteristiqueListeId INTEGER,
    ValeurNumerique NUMERIC,
    ValeurDate TEXT,
    ValeurTexte TEXT
);

CREATE TABLE ElementDeclaratif (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Libelle TEXT,
    TypeElement INTEGER,
    ModeleId INTEGER,
    ParentId INTEGER,
    TypePatrimoine INTEGER,
    IconId INTEGER
);

CREATE TABLE Vehicules (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Utilitaire NUMERIC,
    Affecte NUMERIC,
    TypeCoutUtilisation INTEGER,
    CoutHoraire NUMERIC,
    CoutKilometriqueNormal NUMERIC,
    CoutKilometriqueSupplementaire NUMERIC,
    CoutForfaitaire NUMERIC,
    ORV NUMERIC,
    Compteur INTEGER
);

CREATE TABLE PiecesJointes (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    MimeType TEXT,
    Fichier BLOB,
    NomDuFichier TEXT,
    Libelle TEXT
);

CREATE TABLE Interventions (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Lieu TEXT,
    Numero TEXT,
    DateDemande TEXT,
    Objet TEXT,
    Description TEXT,
    NatureActiviteId INTEGER,
    EtatTravaux INTEGER,
    TiersDemandeurId INTEGER,
    CoordonneeX TEXT,
    CoordonneeY TEXT,
    PrioriteId INTEGER,
    ProjetId INTEGER,
    Demandeur TEXT,
    TiersGestionnaireId INTEGER
);

CREATE TABLE InterventionsPieceJointe (
    InterventionId INTEGER,
    PieceJointeId INTEGER,
    PRIMARY KEY (InterventionId, PieceJointeId)
);

CREATE TABLE BonsDeTravaux (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Numero TEXT,
    InterventionId INTEGER,
    ServiceExecutantId INTEGER,
    TypeActiviteId INTEGER,
    DescriptionDesTravaux TEXT,
    DateProgrammeeDebut TEXT,
    DateProgrammeeFin TEXT,
    Observations TEXT,
    EtatTravaux INTEGER,
    MaitreDOeuvreId INTEGER,
    PrioriteId INTEGER,
    QteUniteTravaux TEXT
);

CREATE TABLE BonsDeTravauxPieceJointe (
    BonDeTravauxId INTEGER,
    PieceJointeId INTEGER,
    PRIMARY KEY (BonDeTravauxId, PieceJointeId)
);

CREATE TABLE HeuresAgent (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    AgentId INTEGER,
    ServiceId INTEGER,
    HeureSupplementaireId INTEGER,
    DateRealisation TEXT,
    NbHeures NUMERIC,
    TauxHoraire NUMERIC,
    TauxHeuresSupplementaires NUMERIC,
    Facturable NUMERIC,
    BonDeTravauxId INTEGER,
    OrdreDeReparationId INTEGER,
    TacheId INTEGER,
    Libelle TEXT,
    TypeActiviteId INTEGER,
    TypeHeureId INTEGER,
    TypeFraisId INTEGER,
    NbFrais NUMERIC,
    TauxFrais NUMERIC
);

CREATE TABLE HeuresVehicule (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    VehiculeId INTEGER,
    DateRealisation TEXT,
    NbHeures NUMERIC,
    NbKm INTEGER,
    NbKmSupplementaires INTEGER,
    NbForfaits NUMERIC,
    CoutHoraire NUMERIC,
    CoutKmNormal NUMERIC,
    CoutKmSupplementaire NUMERIC,
    CoutForfaitaire NUMERIC,
    TypeCoutUtilisationVehicule INTEGER,
    Facturable INTEGER,
    BonDeTravauxId INTEGER,
    OrdreDeReparationId INTEGER,
    TacheId INTEGER
);

CREATE TABLE DiversFournitures (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Libelle TEXT,
    DateFourniture TEXT,
    Quantite NUMERIC,
    MontantUnitaireHT NUMERIC,
    TauxDeTVA NUMERIC,
    Facturable INTEGER,
    BonDeTravauxId INTEGER,
    OrdreDeReparationId INTEGER,
    TacheId INTEGER,
    ArticleId INTEGER
);

CREATE TABLE Taches (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    TypeTache INTEGER,
    Numero TEXT,
    ServiceExecutantId INTEGER,
    NatureActiviteId INTEGER,
    TypeActiviteId INTEGER,
    NatureActivite INTEGER,
    Objet TEXT,
    Observations TEXT,
    Date TEXT,
    EtatTravaux INTEGER
);

CREATE TABLE TachesPieceJointe (
    TacheId INTEGER,
    PieceJointeId INTEGER,
    PRIMARY KEY (TacheId, PieceJointeId)
);

CREATE TABLE OrdresDeReparation (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Numero TEXT,
    TiersExecutantId INTEGER,
    Objet TEXT,
    Description TEXT,
    DateProgrammeeDebut TEXT,
    DateProgrammeeFin TEXT,
    ServiceExecutantId INTEGER,
    EtatTravaux INTEGER,
    Compteur INTEGER,
    NatureActiviteId INTEGER,
    VehiculeId INTEGER,
    DateOR TEXT,
    MaitreDOeuvreId INTEGER,
    PrioriteId INTEGER
);

CREATE TABLE OrdresDeReparationPieceJointe (
    OrdreDeReparationId INTEGER,
    PieceJointeId INTEGER,
    PRIMARY KEY (OrdreDeReparationId, PieceJointeId)
);

CREATE TABLE Patrimoines (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Text TEXT,
    Libelle TEXT,
    TypePatrimoine INTEGER,
    CompleteText TEXT,
    PatrimoinePereId INTEGER,
    NumeroPatrimoine1 TEXT,
    NumeroPatrimoine2 TEXT,
    NumeroPatrimoine3 TEXT,
    Quantite NUMERIC,
    CodeAnalytique TEXT,
    Autorise NUMERIC,
    Affiche NUMERIC,
    NaturePatrimoineId INTEGER,
    ArchiveMobile NUMERIC,
    EtatPatrimoineId INTEGER,
    TiersId INTEGER
);

CREATE TABLE Equipements (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Latitude NUMERIC,
    Longitude NUMERIC,
    Observations TEXT
);

CREATE TABLE PatrimoinePieceJointe (
    PatrimoineId INTEGER,
    PieceJointeId INTEGER,
    PRIMARY KEY (PatrimoineId, PieceJointeId)
);

CREATE TABLE InterventionPatrimoine (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    InterventionId INTEGER,
    OrdreDeReparationId INTEGER,
    PatrimoineId INTEGER,
    TacheId INTEGER,
    Ordre INTEGER
);

CREATE TABLE EquipementValeurCaracteristique (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    PatrimoineId INTEGER,
    CaracteristiqueId INTEGER,
    CaracteristiqueListeId INTEGER,
    ValeurNumerique NUMERIC,
    ValeurDate TEXT,
    ValeurTexte TEXT,
    DateReleve TEXT,
    PieceJointeId INTEGER
);

CREATE TABLE EquipementValeurCaractListe (
    EtatEntite INTEGER,
    EquipementValeurCaracteristiqueId INTEGER,
    CaracteristiqueListeId INTEGER,
    PRIMARY KEY (EquipementValeurCaracteristiqueId, CaracteristiqueListeId)
);

CREATE TABLE EquipementValeurCaracteristiqueReleve (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    DateReleve TEXT,
    EquipementValeurCaracteristiqueId INTEGER,
    CaracteristiqueListeId INTEGER,
    ValeurNumerique NUMERIC,
    ValeurDate TEXT,
    ValeurTexte TEXT
);

CREATE TABLE ElementValeurCaracteristiqueReleve (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    DateReleve TEXT,
    ElementValeurCaracteristiqueId INTEGER,
    CaracteristiqueListeId INTEGER,
    ValeurNumerique NUMERIC,
    ValeurDate TEXT,
    ValeurTexte TEXT
);

CREATE TABLE EquipementValeurCaractListeReleve (
    EtatEntite INTEGER,
    EquipementValeurCaracteristiqueReleveId INTEGER,
    CaracteristiqueListeId INTEGER,
    PRIMARY KEY (EquipementValeurCaracteristiqueReleveId, CaracteristiqueListeId)
);

CREATE TABLE ElementValeurCaractListeReleve (
    EtatEntite INTEGER,
    ElementValeurCaracteristiqueReleveId INTEGER,
    CaracteristiqueListeId INTEGER,
    PRIMARY KEY (ElementValeurCaracteristiqueReleveId, CaracteristiqueListeId)
);

CREATE TABLE ElementValeurCaracteristique (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    PatrimoineId INTEGER,
    CaracteristiqueId INTEGER,
    CaracteristiqueListeId INTEGER,
    ValeurNumerique NUMERIC,
    ValeurDate TEXT,
    ValeurTexte TEXT,
    DateReleve TEXT,
    PieceJointeId INTEGER
);

CREATE TABLE ElementValeurCaractListe (
    EtatEntite INTEGER,
    ElementDeclaratifValeurCaracteristiqueId INTEGER,
    CaracteristiqueListeId INTEGER,
    PRIMARY KEY (ElementDeclaratifValeurCaracteristiqueId, CaracteristiqueListeId)
);

CREATE TABLE PatrimoineElementDeclaratif (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    PatrimoineId INTEGER,
    ElementDeclaratifId INTEGER
);

CREATE TABLE Adresses (
    _id INTEGER PRIMARY KEY,
    AdresseResume TEXT,
    Adresse1 TEXT,
    CodePostal TEXT,
    Ville TEXT
);

CREATE TABLE PatrimoinesAdresses (
    PatrimoineId INTEGER,
    AdresseId INTEGER
);

CREATE TABLE ModelesControle (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT,
    CategorieEtatsId INTEGER,
    TypeControle INTEGER,
    MasqueTypePatrimoine INTEGER,
    MasqueTypeBon INTEGER,
    NatureActiviteId INTEGER,
    NbOccurrenceMaxi INTEGER,
    EtatControleDefautId INTEGER
);

CREATE TABLE PointsAVerifier (
    _id INTEGER PRIMARY KEY,
    ModeleControleId INTEGER,
    CategorieEtatsId INTEGER,
    Libelle TEXT,
    EtatControleDefautId INTEGER
);

CREATE TABLE Controles (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    ControlePereId INTEGER,
    PatrimoineId INTEGER,
    ModeleControleId INTEGER,
    Periodicite1 TEXT,
    Periodicite2 TEXT,
    DateDebut TEXT,
    DateFin TEXT,
    Observations TEXT,
    DateDernierControle TEXT,
    DateProchainControle TEXT,
    CompteurDernierControle INTEGER,
    CompteurProchainControle INTEGER,
    DernierInterventionControleId INTEGER,
    NbOccurrenceMaxi INTEGER,
    NbControlesEffectues INTEGER,
    Alertable INTEGER,
    NbJourAnticipationAlerte INTEGER,
    CompteurAnticipationAlerte INTEGER
);

CREATE TABLE InterventionControle (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    Date TEXT,
    EtatControleId INTEGER,
    InterventionPatrimoineId INTEGER,
    Commentaires TEXT,
    CompteurControle INTEGER,
    ControleId INTEGER,
    NumeroBon TEXT
);

CREATE TABLE InterventionControlePointsAVerifier (
    _id INTEGER PRIMARY KEY,
    TimeStamp TEXT,
    EtatEntite INTEGER,
    InterventionControleId INTEGER,
    PointAVerifierId INTEGER,
    EtatId INTEGER,
    Commentaires TEXT
);

CREATE TABLE Magasins (
    _id INTEGER PRIMARY KEY,
    Libelle TEXT,
    Number TEXT
);

CREATE TABLE TauxDeTVA (
    _id INTEGER PRIMARY KEY,
    Taux NUMERIC
);
