namespace Dalrozo.Data {
    [global::System.CodeDom.Compiler.GeneratedCodeAttribute("System.Resources.Tools.StronglyTypedResourceBuilder", "17.0.0.0")]
    [global::System.Diagnostics.DebuggerNonUserCodeAttribute()]
    [global::System.Runtime.CompilerServices.CompilerGeneratedAttribute()]
    public class Strings {
        
        private static global::System.Resources.ResourceManager resourceMan;
        
        private static global::System.Globalization.CultureInfo resourceCulture;
        
        [global::System.Diagnostics.CodeAnalysis.SuppressMessageAttribute("Microsoft.Performance", "CA1811:AvoidUncalledPrivateCode")]
        internal Strings() {
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Resources.ResourceManager ResourceManager {
            get {
                if (object.ReferenceEquals(resourceMan, null)) {
                    global::System.Resources.ResourceManager temp = new global::System.Resources.ResourceManager("Dalrozo.Data.Strings", typeof(Strings).Assembly);
                    resourceMan = temp;
                }
                return resourceMan;
            }
        }
        
        [global::System.ComponentModel.EditorBrowsableAttribute(global::System.ComponentModel.EditorBrowsableState.Advanced)]
        public static global::System.Globalization.CultureInfo Culture {
            get {
                return resourceCulture;
            }
            set {
                resourceCulture = value;
            }
        }
        
        public static string AffecteALAgent {
            get {
                return ResourceManager.GetString("AffecteALAgent", resourceCulture);
            }
        }
        
        public static string AffecteAuPatrimoine {
            get {
                return ResourceManager.GetString("AffecteAuPatrimoine", resourceCulture);
            }
        }
        
        public static string AffecteAuService {
            get {
                return ResourceManager.GetString("AffecteAuService", resourceCulture);
            }
        }
        
        public static string Alertes {
            get {
                return ResourceManager.GetString("Alertes", resourceCulture);
            }
        }
        
        public static string Archivage {
            get {
                return ResourceManager.GetString("Archivage", resourceCulture);
            }
        }
        
        public static string Arrete {
            get {
                return ResourceManager.GetString("Arrete", resourceCulture);
            }
        }
        
        public static string Article {
            get {
                return ResourceManager.GetString("Article", resourceCulture);
            }
        }
        
        public static string DalrozoWebEstIncompatibleAvecDalrozo {
            get {
                return ResourceManager.GetString("DalrozoWebEstIncompatibleAvecDalrozo", resourceCulture);
            }
        }
        
        public static string AucuneCaracteristiqueNeCorrespondACetIdentifiant {
            get {
                return ResourceManager.GetString("AucuneCaracteristiqueNeCorrespondACetIdentifiant", resourceCulture);
            }
        }
        
        public static string AucuneCommandeAvecLeNumeroNAEteTrouvee {
            get {
                return ResourceManager.GetString("AucuneCommandeAvecLeNumeroNAEteTrouvee", resourceCulture);
            }
        }
        
        public static string AucuneCommandeNAEteTrouvee {
            get {
                return ResourceManager.GetString("AucuneCommandeNAEteTrouvee", resourceCulture);
            }
        }
        
        public static string AucuneInformationDAuthentificationTrouvee {
            get {
                return ResourceManager.GetString("AucuneInformationDAuthentificationTrouvee", resourceCulture);
            }
        }
        
        public static string AucuneLicenceDisponible {
            get {
                return ResourceManager.GetString("AucuneLicenceDisponible", resourceCulture);
            }
        }
        
        public static string AucunPatrimoineNeCorrespondACeCodeSIG {
            get {
                return ResourceManager.GetString("AucunPatrimoineNeCorrespondACeCodeSIG", resourceCulture);
            }
        }
        
        public static string AucunPatrimoineNeCorrespondACetIdentifiant {
            get {
                return ResourceManager.GetString("AucunPatrimoineNeCorrespondACetIdentifiant", resourceCulture);
            }
        }
        
        public static string Batiment {
            get {
                return ResourceManager.GetString("Batiment", resourceCulture);
            }
        }
        
        public static string Batiments {
            get {
                return ResourceManager.GetString("Batiments", resourceCulture);
            }
        }
        
        public static string Categorie {
            get {
                return ResourceManager.GetString("Categorie", resourceCulture);
            }
        }
        
        public static string Collectivite {
            get {
                return ResourceManager.GetString("Collectivite", resourceCulture);
            }
        }
        
        public static string Commande {
            get {
                return ResourceManager.GetString("Commande", resourceCulture);
            }
        }
        
        public static string CompteurActuel {
            get {
                return ResourceManager.GetString("CompteurActuel", resourceCulture);
            }
        }
        
        public static string CompteurPourLeProchainControle {
            get {
                return ResourceManager.GetString("CompteurPourLeProchainControle", resourceCulture);
            }
        }
        
        public static string CompteurProchainControle {
            get {
                return ResourceManager.GetString("CompteurProchainControle", resourceCulture);
            }
        }
        
        public static string CompteUtilisateurBloque {
            get {
                return ResourceManager.GetString("CompteUtilisateurBloque", resourceCulture);
            }
        }
        
        public static string ConnexionOK {
            get {
                return ResourceManager.GetString("ConnexionOK", resourceCulture);
            }
        }
        
        public static string ContratsDeLocation {
            get {
                return ResourceManager.GetString("ContratsDeLocation", resourceCulture);
            }
        }
        
        public static string ContratsDEntretien {
            get {
                return ResourceManager.GetString("ContratsDEntretien", resourceCulture);
            }
        }
        
        public static string Controle {
            get {
                return ResourceManager.GetString("Controle", resourceCulture);
            }
        }
        
        public static string Controles {
            get {
                return ResourceManager.GetString("Controles", resourceCulture);
            }
        }
        
        public static string ControlesDesVehicules {
            get {
                return ResourceManager.GetString("ControlesDesVehicules", resourceCulture);
            }
        }
        
        public static string ControlesHOM {
            get {
                return ResourceManager.GetString("ControlesHOM", resourceCulture);
            }
        }
        
        public static string CreeDepuisLeSIG {
            get {
                return ResourceManager.GetString("CreeDepuisLeSIG", resourceCulture);
            }
        }
        
        public static string Créer {
            get {
                return ResourceManager.GetString("Créer", resourceCulture);
            }
        }
        
        public static string DAout {
            get {
                return ResourceManager.GetString("DAout", resourceCulture);
            }
        }
        
        public static string DateDeDebut {
            get {
                return ResourceManager.GetString("DateDeDebut", resourceCulture);
            }
        }
        
        public static string DateDeDebutDuContrat {
            get {
                return ResourceManager.GetString("DateDeDebutDuContrat", resourceCulture);
            }
        }
        
        public static string DateDeDernierControle {
            get {
                return ResourceManager.GetString("DateDeDernierControle", resourceCulture);
            }
        }
        
        public static string DateDeFin {
            get {
                return ResourceManager.GetString("DateDeFin", resourceCulture);
            }
        }
        
        public static string DateDeFinDeContrat {
            get {
                return ResourceManager.GetString("DateDeFinDeContrat", resourceCulture);
            }
        }
        
        public static string DateDeNotification {
            get {
                return ResourceManager.GetString("DateDeNotification", resourceCulture);
            }
        }
        
        public static string DateDePeremptionDuLot {
            get {
                return ResourceManager.GetString("DateDePeremptionDuLot", resourceCulture);
            }
        }
        
        public static string DateDeProchainControle {
            get {
                return ResourceManager.GetString("DateDeProchainControle", resourceCulture);
            }
        }
        
        public static string DateDeRenouvellement {
            get {
                return ResourceManager.GetString("DateDeRenouvellement", resourceCulture);
            }
        }
        
        public static string DateDernierControle {
            get {
                return ResourceManager.GetString("DateDernierControle", resourceCulture);
            }
        }
        
        public static string DateDuDernierControle {
            get {
                return ResourceManager.GetString("DateDuDernierControle", resourceCulture);
            }
        }
        
        public static string DateProchainControle {
            get {
                return ResourceManager.GetString("DateProchainControle", resourceCulture);
            }
        }
        
        public static string DAvril {
            get {
                return ResourceManager.GetString("DAvril", resourceCulture);
            }
        }
        
        public static string DeDecembre {
            get {
                return ResourceManager.GetString("DeDecembre", resourceCulture);
            }
        }
        
        public static string DeFevrier {
            get {
                return ResourceManager.GetString("DeFevrier", resourceCulture);
            }
        }
        
        public static string DeJanvier {
            get {
                return ResourceManager.GetString("DeJanvier", resourceCulture);
            }
        }
        
        public static string DeJuillet {
            get {
                return ResourceManager.GetString("DeJuillet", resourceCulture);
            }
        }
        
        public static string DeJuin {
            get {
                return ResourceManager.GetString("DeJuin", resourceCulture);
            }
        }
        
        public static string DelaiDeDenonciationEnMois {
            get {
                return ResourceManager.GetString("DelaiDeDenonciationEnMois", resourceCulture);
            }
        }
        
        public static string DeMai {
            get {
                return ResourceManager.GetString("DeMai", resourceCulture);
            }
        }
        
        public static string DemandeTelechargementBaseDonnees {
            get {
                return ResourceManager.GetString("DemandeTelechargementBaseDonnees", resourceCulture);
            }
        }
        
        public static string Demarre {
            get {
                return ResourceManager.GetString("Demarre", resourceCulture);
            }
        }
        
        public static string DeMars {
            get {
                return ResourceManager.GetString("DeMars", resourceCulture);
            }
        }
        
        public static string DeNovembre {
            get {
                return ResourceManager.GetString("DeNovembre", resourceCulture);
            }
        }
        
        public static string Dernier {
            get {
                return ResourceManager.GetString("Dernier", resourceCulture);
            }
        }
        
        public static string DernierCompteurConnu {
            get {
                return ResourceManager.GetString("DernierCompteurConnu", resourceCulture);
            }
        }
        
        public static string DeSeptembre {
            get {
                return ResourceManager.GetString("DeSeptembre", resourceCulture);
            }
        }
        
        public static string Designation {
            get {
                return ResourceManager.GetString("Designation", resourceCulture);
            }
        }
        
        public static string DesignationDeLArticle {
            get {
                return ResourceManager.GetString("DesignationDeLArticle", resourceCulture);
            }
        }
        
        public static string Deuxieme {
            get {
                return ResourceManager.GetString("Deuxieme", resourceCulture);
            }
        }
        
        public static string DOctobre {
            get {
                return ResourceManager.GetString("DOctobre", resourceCulture);
            }
        }
        
        public static string DureeDuContrat {
            get {
                return ResourceManager.GetString("DureeDuContrat", resourceCulture);
            }
        }
        
        public static string DureeDuPreavis {
            get {
                return ResourceManager.GetString("DureeDuPreavis", resourceCulture);
            }
        }
        
        public static string EchecConstructionBaseDonnees {
            get {
                return ResourceManager.GetString("EchecConstructionBaseDonnees", resourceCulture);
            }
        }
        
        public static string EchecTelechargementBaseDonnees {
            get {
                return ResourceManager.GetString("EchecTelechargementBaseDonnees", resourceCulture);
            }
        }
        
        public static string ElementDeclaratif {
            get {
                return ResourceManager.GetString("ElementDeclaratif", resourceCulture);
            }
        }
        
        public static string EnCommande {
            get {
                return ResourceManager.GetString("EnCommande", resourceCulture);
            }
        }
        
        public static string Equipement {
            get {
                return ResourceManager.GetString("Equipement", resourceCulture);
            }
        }
        
        public static string Erreur {
            get {
                return ResourceManager.GetString("Erreur", resourceCulture);
            }
        }
        
        public static string ErreurConnexionBaseDonneesContinueYesNo {
            get {
                return ResourceManager.GetString("ErreurConnexionBaseDonneesContinueYesNo", resourceCulture);
            }
        }
        
        public static string EspacesVerts {
            get {
                return ResourceManager.GetString("EspacesVerts", resourceCulture);
            }
        }
        
        public static string EspaceVert {
            get {
                return ResourceManager.GetString("EspaceVert", resourceCulture);
            }
        }
        
        public static string Et {
            get {
                return ResourceManager.GetString("Et", resourceCulture);
            }
        }
        
        public static string FichierInexistant {
            get {
                return ResourceManager.GetString("FichierInexistant", resourceCulture);
            }
        }
        
        public static string FormationsHabilitations {
            get {
                return ResourceManager.GetString("FormationsHabilitations", resourceCulture);
            }
        }
        
        public static string Fournisseur {
            get {
                return ResourceManager.GetString("Fournisseur", resourceCulture);
            }
        }
        
        public static string GestionnaireDuContrat {
            get {
                return ResourceManager.GetString("GestionnaireDuContrat", resourceCulture);
            }
        }
        
        public static string Habillement {
            get {
                return ResourceManager.GetString("Habillement", resourceCulture);
            }
        }
        
        public static string HeuresAgent {
            get {
                return ResourceManager.GetString("HeuresAgent", resourceCulture);
            }
        }
        
        public static string HeuresVehicule {
            get {
                return ResourceManager.GetString("HeuresVehicule", resourceCulture);
            }
        }
        
        public static string Identifiant {
            get {
                return ResourceManager.GetString("Identifiant", resourceCulture);
            }
        }
        
        public static string IdentifiantEquipement {
            get {
                return ResourceManager.GetString("IdentifiantEquipement", resourceCulture);
            }
        }
        
        public static string Immatriculation {
            get {
                return ResourceManager.GetString("Immatriculation", resourceCulture);
            }
        }
        
        public static string ImpossibleDInsererDFSurBonCloture {
            get {
                return ResourceManager.GetString("ImpossibleDInsererDFSurBonCloture", resourceCulture);
            }
        }
        
        public static string ImpossibleDInsererHASurBonCloture {
            get {
                return ResourceManager.GetString("ImpossibleDInsererHASurBonCloture", resourceCulture);
            }
        }
        
        public static string LaCommandeNEstPasAccepteeDansDalrozo {
            get {
                return ResourceManager.GetString("LaCommandeNEstPasAccepteeDansDalrozo", resourceCulture);
            }
        }
        
        public static string LaCommandeNEstPasTransfereeEnCompta {
            get {
                return ResourceManager.GetString("LaCommandeNEstPasTransfereeEnCompta", resourceCulture);
            }
        }
        
        public static string LaLicenceDDalrozoAExpire {
            get {
                return ResourceManager.GetString("LaLicenceDDalrozoAExpire", resourceCulture);
            }
        }
        
        public static string LaLicenceDDalrozoNomadeAExpire {
            get {
                return ResourceManager.GetString("LaLicenceDDalrozoNomadeAExpire", resourceCulture);
            }
        }
        
        public static string LaNatureDActiviteParDefautNEstPasDefiniDansLaConfigurationUtilisateur {
            get {
                return ResourceManager.GetString("LaNatureDActiviteParDefautNEstPasDefiniDansLaConfigurationUtilisateur", resourceCulture);
            }
        }
        
        public static string LAtelierExecutantParDefautNEstPasDefiniDansLaConfigurationUtilisateur {
            get {
                return ResourceManager.GetString("LAtelierExecutantParDefautNEstPasDefiniDansLaConfigurationUtilisateur", resourceCulture);
            }
        }
        
        public static string LeMatriculeDoitEtreRenseigne {
            get {
                return ResourceManager.GetString("LeMatriculeDoitEtreRenseigne", resourceCulture);
            }
        }
        
        public static string LeNombreDePeripheriquesMaximumAccordeParVotreLicenceEstAtteint {
            get {
                return ResourceManager.GetString("LeNombreDePeripheriquesMaximumAccordeParVotreLicenceEstAtteint", resourceCulture);
            }
        }
        
        public static string LEntiteAEteSupprimee {
            get {
                return ResourceManager.GetString("LEntiteAEteSupprimee", resourceCulture);
            }
        }
        
        public static string LeNumeroDeCommandeDoitEtreRenseigne {
            get {
                return ResourceManager.GetString("LeNumeroDeCommandeDoitEtreRenseigne", resourceCulture);
            }
        }
        
        public static string LeRepertoireDesPiecesJointesNestPasDefini {
            get {
                return ResourceManager.GetString("LeRepertoireDesPiecesJointesNestPasDefini", resourceCulture);
            }
        }
        
        public static string LeServiceDemandeurParDefautNEstPasDefiniDansLaConfigurationUtilisateur {
            get {
                return ResourceManager.GetString("LeServiceDemandeurParDefautNEstPasDefiniDansLaConfigurationUtilisateur", resourceCulture);
            }
        }
        
        public static string LeServiceGestionnaireParDefautNEstPasDefiniDansLaConfigurationUtilisateur {
            get {
                return ResourceManager.GetString("LeServiceGestionnaireParDefautNEstPasDefiniDansLaConfigurationUtilisateur", resourceCulture);
            }
        }
        
        public static string LeTypeDActiviteParDefautNEstPasDefiniDansLaConfigurationUtilisateur {
            get {
                return ResourceManager.GetString("LeTypeDActiviteParDefautNEstPasDefiniDansLaConfigurationUtilisateur", resourceCulture);
            }
        }
        
        public static string Libelle {
            get {
                return ResourceManager.GetString("Libelle", resourceCulture);
            }
        }
        
        public static string LibelleControle {
            get {
                return ResourceManager.GetString("LibelleControle", resourceCulture);
            }
        }
        
        public static string LibelleDuControle {
            get {
                return ResourceManager.GetString("LibelleDuControle", resourceCulture);
            }
        }
        
        public static string LibelleEquipement {
            get {
                return ResourceManager.GetString("LibelleEquipement", resourceCulture);
            }
        }
        
        public static string Localisation {
            get {
                return ResourceManager.GetString("Localisation", resourceCulture);
            }
        }
        
        public static string LogicielDalrozo {
            get {
                return ResourceManager.GetString("LogicielDalrozo", resourceCulture);
            }
        }
        
        public static string LotsPerissables {
            get {
                return ResourceManager.GetString("LotsPerissables", resourceCulture);
            }
        }
        
        public static string LUtilisateurNAPasLaPermissionDeCreerCeTypeDEquipement {
            get {
                return ResourceManager.GetString("LUtilisateurNAPasLaPermissionDeCreerCeTypeDEquipement", resourceCulture);
            }
        }
        
        public static string LUtilisateurNAPasLaPermissionDeCreerUnBatiment {
            get {
                return ResourceManager.GetString("LUtilisateurNAPasLaPermissionDeCreerUnBatiment", resourceCulture);
            }
        }
        
        public static string LUtilisateurNAPasLaPermissionDeCreerUnEspaceVert {
            get {
                return ResourceManager.GetString("LUtilisateurNAPasLaPermissionDeCreerUnEspaceVert", resourceCulture);
            }
        }
        
        public static string LUtilisateurNAPasLaPermissionDeCreerUneVoirie {
            get {
                return ResourceManager.GetString("LUtilisateurNAPasLaPermissionDeCreerUneVoirie", resourceCulture);
            }
        }
        
        public static string LUtilisateurNAPasLaPermissionDeModifierUnBatiment {
            get {
                return ResourceManager.GetString("LUtilisateurNAPasLaPermissionDeModifierUnBatiment", resourceCulture);
            }
        }
        
        public static string LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert {
            get {
                return ResourceManager.GetString("LUtilisateurNAPasLaPermissionDeModifierUnEspaceVert", resourceCulture);
            }
        }
        
        public static string LUtilisateurNAPasLaPermissionDeModifierUneVoirie {
            get {
                return ResourceManager.GetString("LUtilisateurNAPasLaPermissionDeModifierUneVoirie", resourceCulture);
            }
        }
        
        public static string Magasin {
            get {
                return ResourceManager.GetString("Magasin", resourceCulture);
            }
        }
        
        public static string MagasinierInconnu {
            get {
                return ResourceManager.GetString("MagasinierInconnu", resourceCulture);
            }
        }
        
        public static string Marches {
            get {
                return ResourceManager.GetString("Marches", resourceCulture);
            }
        }
        
        public static string Materiel {
            get {
                return ResourceManager.GetString("Materiel", resourceCulture);
            }
        }
        
        public static string MatriculeNonTrouve {
            get {
                return ResourceManager.GetString("MatriculeNonTrouve", resourceCulture);
            }
        }
        
        public static string Modifier {
            get {
                return ResourceManager.GetString("Modifier", resourceCulture);
            }
        }
        
        public static string NatureDeContrat {
            get {
                return ResourceManager.GetString("NatureDeContrat", resourceCulture);
            }
        }
        
        public static string NoArticle {
            get {
                return ResourceManager.GetString("NoArticle", resourceCulture);
            }
        }
        
        public static string NoDeLot {
            get {
                return ResourceManager.GetString("NoDeLot", resourceCulture);
            }
        }
        
        public static string Nom {
            get {
                return ResourceManager.GetString("Nom", resourceCulture);
            }
        }
        
        public static string NomDUtilisateurOuMotDePasseInvalide {
            get {
                return ResourceManager.GetString("NomDUtilisateurOuMotDePasseInvalide", resourceCulture);
            }
        }
        
        public static string Non {
            get {
                return ResourceManager.GetString("Non", resourceCulture);
            }
        }
        
        public static string NouveauBatiment {
            get {
                return ResourceManager.GetString("NouveauBatiment", resourceCulture);
            }
        }
        
        public static string NouvelEspaceVert {
            get {
                return ResourceManager.GetString("NouvelEspaceVert", resourceCulture);
            }
        }
        
        public static string NouvelleVoirie {
            get {
                return ResourceManager.GetString("NouvelleVoirie", resourceCulture);
            }
        }
        
        public static string NumeroDeCommandeDalrozo {
            get {
                return ResourceManager.GetString("NumeroDeCommandeDalrozo", resourceCulture);
            }
        }
        
        public static string NumeroDeCommandeCompta {
            get {
                return ResourceManager.GetString("NumeroDeCommandeCompta", resourceCulture);
            }
        }
        
        public static string NumeroDeContrat {
            get {
                return ResourceManager.GetString("NumeroDeContrat", resourceCulture);
            }
        }
        
        public static string NumeroDeLot {
            get {
                return ResourceManager.GetString("NumeroDeLot", resourceCulture);
            }
        }
        
        public static string NumeroDeMarche {
            get {
                return ResourceManager.GetString("NumeroDeMarche", resourceCulture);
            }
        }
        
        public static string NumeroDEngagement {
            get {
                return ResourceManager.GetString("NumeroDEngagement", resourceCulture);
            }
        }
        
        public static string NumeroDeSerie {
            get {
                return ResourceManager.GetString("NumeroDeSerie", resourceCulture);
            }
        }
        
        public static string NumeroDInventaire {
            get {
                return ResourceManager.GetString("NumeroDInventaire", resourceCulture);
            }
        }
        
        public static string NumeroDOS {
            get {
                return ResourceManager.GetString("NumeroDOS", resourceCulture);
            }
        }
        
        public static string Objet {
            get {
                return ResourceManager.GetString("Objet", resourceCulture);
            }
        }
        
        public static string Observations {
            get {
                return ResourceManager.GetString("Observations", resourceCulture);
            }
        }
        
        public static string Obtenir {
            get {
                return ResourceManager.GetString("Obtenir", resourceCulture);
            }
        }
        
        public static string OpenData {
            get {
                return ResourceManager.GetString("OpenData", resourceCulture);
            }
        }
        
        public static string Oui {
            get {
                return ResourceManager.GetString("Oui", resourceCulture);
            }
        }
        
        public static string Outillage {
            get {
                return ResourceManager.GetString("Outillage", resourceCulture);
            }
        }
        
        public static string ParametresIncorrects {
            get {
                return ResourceManager.GetString("ParametresIncorrects", resourceCulture);
            }
        }
        
        public static string PasDeLicencePourCeService {
            get {
                return ResourceManager.GetString("PasDeLicencePourCeService", resourceCulture);
            }
        }
        
        public static string PasDeLocalisation {
            get {
                return ResourceManager.GetString("PasDeLocalisation", resourceCulture);
            }
        }
        
        public static string PasDeMessageDeRefus {
            get {
                return ResourceManager.GetString("PasDeMessageDeRefus", resourceCulture);
            }
        }
        
        public static string Patrimoine {
            get {
                return ResourceManager.GetString("Patrimoine", resourceCulture);
            }
        }
        
        public static string PatrimoineCaracteristiques {
            get {
                return ResourceManager.GetString("PatrimoineCaracteristiques", resourceCulture);
            }
        }
        
        public static string PatrimoineElementDeclaratif {
            get {
                return ResourceManager.GetString("PatrimoineElementDeclaratif", resourceCulture);
            }
        }
        
        public static string PatrimoineElements {
            get {
                return ResourceManager.GetString("PatrimoineElements", resourceCulture);
            }
        }
        
        public static string PatrimoineEquipement {
            get {
                return ResourceManager.GetString("PatrimoineEquipement", resourceCulture);
            }
        }
        
        public static string PatrimoineEquipements {
            get {
                return ResourceManager.GetString("PatrimoineEquipements", resourceCulture);
            }
        }
        
        public static string PatrimoineTravaux {
            get {
                return ResourceManager.GetString("PatrimoineTravaux", resourceCulture);
            }
        }
        
        public static string Pause {
            get {
                return ResourceManager.GetString("Pause", resourceCulture);
            }
        }
        
        public static string Periodicite {
            get {
                return ResourceManager.GetString("Periodicite", resourceCulture);
            }
        }
        
        public static string PeriodiciteACompterDu {
            get {
                return ResourceManager.GetString("PeriodiciteACompterDu", resourceCulture);
            }
        }
        
        public static string PeriodiciteAnneesApresAchevement {
            get {
                return ResourceManager.GetString("PeriodiciteAnneesApresAchevement", resourceCulture);
            }
        }
        
        public static string PeriodiciteChaque {
            get {
                return ResourceManager.GetString("PeriodiciteChaque", resourceCulture);
            }
        }
        
        public static string PeriodiciteChaqueAnneeLe {
            get {
                return ResourceManager.GetString("PeriodiciteChaqueAnneeLe", resourceCulture);
            }
        }
        
        public static string PeriodiciteDuRenouvellement {
            get {
                return ResourceManager.GetString("PeriodiciteDuRenouvellement", resourceCulture);
            }
        }
        
        public static string PeriodiciteJoursApresAchevement {
            get {
                return ResourceManager.GetString("PeriodiciteJoursApresAchevement", resourceCulture);
            }
        }
        
        public static string PeriodiciteJusque {
            get {
                return ResourceManager.GetString("PeriodiciteJusque", resourceCulture);
            }
        }
        
        public static string PeriodiciteLe {
            get {
                return ResourceManager.GetString("PeriodiciteLe", resourceCulture);
            }
        }
        
        public static string PeriodiciteLexTousLesMois {
            get {
                return ResourceManager.GetString("PeriodiciteLexTousLesMois", resourceCulture);
            }
        }
        
        public static string PeriodiciteLexTousLesyMois {
            get {
                return ResourceManager.GetString("PeriodiciteLexTousLesyMois", resourceCulture);
            }
        }
        
        public static string PeriodiciteLexyDuMoisz {
            get {
                return ResourceManager.GetString("PeriodiciteLexyDuMoisz", resourceCulture);
            }
        }
        
        public static string PeriodiciteLexyTousLesMois {
            get {
                return ResourceManager.GetString("PeriodiciteLexyTousLesMois", resourceCulture);
            }
        }
        
        public static string PeriodiciteLexyTousLeszMois {
            get {
                return ResourceManager.GetString("PeriodiciteLexyTousLeszMois", resourceCulture);
            }
        }
        
        public static string PeriodiciteMoisApresAchevement {
            get {
                return ResourceManager.GetString("PeriodiciteMoisApresAchevement", resourceCulture);
            }
        }
        
        public static string PeriodiciteSemainesApresAchevement {
            get {
                return ResourceManager.GetString("PeriodiciteSemainesApresAchevement", resourceCulture);
            }
        }
        
        public static string PeriodiciteTousLesJours {
            get {
                return ResourceManager.GetString("PeriodiciteTousLesJours", resourceCulture);
            }
        }
        
        public static string PeriodiciteTousLesxJours {
            get {
                return ResourceManager.GetString("PeriodiciteTousLesxJours", resourceCulture);
            }
        }
        
        public static string PeriodiciteTousLesxKilometres {
            get {
                return ResourceManager.GetString("PeriodiciteTousLesxKilometres", resourceCulture);
            }
        }
        
        public static string PeriodiciteToutesLesSemaines {
            get {
                return ResourceManager.GetString("PeriodiciteToutesLesSemaines", resourceCulture);
            }
        }
        
        public static string Permis {
            get {
                return ResourceManager.GetString("Permis", resourceCulture);
            }
        }
        
        public static string Personnelles {
            get {
                return ResourceManager.GetString("Personnelles", resourceCulture);
            }
        }
        
        public static string PlusieursCommandesTrouvees {
            get {
                return ResourceManager.GetString("PlusieursCommandesTrouvees", resourceCulture);
            }
        }
        
        public static string Premier {
            get {
                return ResourceManager.GetString("Premier", resourceCulture);
            }
        }
        
        public static string Prenom {
            get {
                return ResourceManager.GetString("Prenom", resourceCulture);
            }
        }
        
        public static string QuantiteEnCommande {
            get {
                return ResourceManager.GetString("QuantiteEnCommande", resourceCulture);
            }
        }
        
        public static string QuantiteEnStock {
            get {
                return ResourceManager.GetString("QuantiteEnStock", resourceCulture);
            }
        }
        
        public static string Quatrieme {
            get {
                return ResourceManager.GetString("Quatrieme", resourceCulture);
            }
        }
        
        public static string Question {
            get {
                return ResourceManager.GetString("Question", resourceCulture);
            }
        }
        
        public static string ReferenceArticleNonTrouvee {
            get {
                return ResourceManager.GetString("ReferenceArticleNonTrouvee", resourceCulture);
            }
        }
        
        public static string References {
            get {
                return ResourceManager.GetString("References", resourceCulture);
            }
        }
        
        public static string Service {
            get {
                return ResourceManager.GetString("Service", resourceCulture);
            }
        }
        
        public static string ServiceAffectation {
            get {
                return ResourceManager.GetString("ServiceAffectation", resourceCulture);
            }
        }
        
        public static string ServiceGestionnaire {
            get {
                return ResourceManager.GetString("ServiceGestionnaire", resourceCulture);
            }
        }
        
        public static string SIG {
            get {
                return ResourceManager.GetString("SIG", resourceCulture);
            }
        }
        
        public static string SIGFlex {
            get {
                return ResourceManager.GetString("SIGFlex", resourceCulture);
            }
        }
        
        public static string Site {
            get {
                return ResourceManager.GetString("Site", resourceCulture);
            }
        }
        
        public static string StatusInvalide {
            get {
                return ResourceManager.GetString("StatusInvalide", resourceCulture);
            }
        }
        
        public static string StockMini {
            get {
                return ResourceManager.GetString("StockMini", resourceCulture);
            }
        }
        
        public static string StocksMini {
            get {
                return ResourceManager.GetString("StocksMini", resourceCulture);
            }
        }
        
        public static string SuccesConstructionBaseDonnees {
            get {
                return ResourceManager.GetString("SuccesConstructionBaseDonnees", resourceCulture);
            }
        }
        
        public static string SuccesTelechargementBaseDonnees {
            get {
                return ResourceManager.GetString("SuccesTelechargementBaseDonnees", resourceCulture);
            }
        }
        
        public static string SuiviLivraison {
            get {
                return ResourceManager.GetString("SuiviLivraison", resourceCulture);
            }
        }
        
        public static string Supprimer {
            get {
                return ResourceManager.GetString("Supprimer", resourceCulture);
            }
        }
        
        public static string ToutesLesxHeures {
            get {
                return ResourceManager.GetString("ToutesLesxHeures", resourceCulture);
            }
        }
        
        public static string QUARITO {
            get {
                return ResourceManager.GetString("QUARITO", resourceCulture);
            }
        }
        
        public static string Troisieme {
            get {
                return ResourceManager.GetString("Troisieme", resourceCulture);
            }
        }
        
        public static string TypePeriodicite_Annuelle {
            get {
                return ResourceManager.GetString("TypePeriodicite_Annuelle", resourceCulture);
            }
        }
        
        public static string TypePeriodicite_Hebdomadaire {
            get {
                return ResourceManager.GetString("TypePeriodicite_Hebdomadaire", resourceCulture);
            }
        }
        
        public static string TypePeriodicite_Journalière {
            get {
                return ResourceManager.GetString("TypePeriodicite_Journalière", resourceCulture);
            }
        }
        
        public static string TypePeriodicite_Mensuelle {
            get {
                return ResourceManager.GetString("TypePeriodicite_Mensuelle", resourceCulture);
            }
        }
        
        public static string TypePeriodicite_Semestrielle {
            get {
                return ResourceManager.GetString("TypePeriodicite_Semestrielle", resourceCulture);
            }
        }
        
        public static string TypePeriodicite_Trimestrielle {
            get {
                return ResourceManager.GetString("TypePeriodicite_Trimestrielle", resourceCulture);
            }
        }
        
        public static string ValidationComptable {
            get {
                return ResourceManager.GetString("ValidationComptable", resourceCulture);
            }
        }
        
        public static string ValideJusquAu {
            get {
                return ResourceManager.GetString("ValideJusquAu", resourceCulture);
            }
        }
        
        public static string Vehicule {
            get {
                return ResourceManager.GetString("Vehicule", resourceCulture);
            }
        }
        
        public static string VeuillezDefinirUneChaineDeConnexion {
            get {
                return ResourceManager.GetString("VeuillezDefinirUneChaineDeConnexion", resourceCulture);
            }
        }
        
        public static string VeuillezFournirAuMoinsUneValeurDeCaracteristiqueAModifier {
            get {
                return ResourceManager.GetString("VeuillezFournirAuMoinsUneValeurDeCaracteristiqueAModifier", resourceCulture);
            }
        }
        
        public static string VeuillezFournirAuMoinsUnParametrePermettantDIdentifierLEquipement {
            get {
                return ResourceManager.GetString("VeuillezFournirAuMoinsUnParametrePermettantDIdentifierLEquipement", resourceCulture);
            }
        }
        
        public static string VeuillezFournirUnCodeNatureCorrespondantAuTypeDePatrimoine {
            get {
                return ResourceManager.GetString("VeuillezFournirUnCodeNatureCorrespondantAuTypeDePatrimoine", resourceCulture);
            }
        }
        
        public static string VeuillezFournirUnCodeNatureExistant {
            get {
                return ResourceManager.GetString("VeuillezFournirUnCodeNatureExistant", resourceCulture);
            }
        }
        
        public static string VeuillezFournirUnCodeSig {
            get {
                return ResourceManager.GetString("VeuillezFournirUnCodeSig", resourceCulture);
            }
        }
        
        public static string VeuillezFournirUnIdentifiantDePatrimoine {
            get {
                return ResourceManager.GetString("VeuillezFournirUnIdentifiantDePatrimoine", resourceCulture);
            }
        }
        
        public static string VeuillezFournirUnIdentifiantDePatrimoineOuUnCodeSIG {
            get {
                return ResourceManager.GetString("VeuillezFournirUnIdentifiantDePatrimoineOuUnCodeSIG", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerAuMoinsUneDimension {
            get {
                return ResourceManager.GetString("VeuillezRenseignerAuMoinsUneDimension", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerLaNatureDActiviteParDefautPourLesInterventionsDansLaConfigurationDeLUtilisateurDALROZO {
            get {
                return ResourceManager.GetString("VeuillezRenseignerLaNatureDActiviteParDefautPourLesInterventionsDansLaConfigurationDeLUtilisateurDALROZO", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerLAtelierExecutantParDefautPourLesBonsDeTravauxDansLaConfigurationDeLUtilisateurDALROZO {
            get {
                return ResourceManager.GetString("VeuillezRenseignerLAtelierExecutantParDefautPourLesBonsDeTravauxDansLaConfigurationDeLUtilisateurDALROZO", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerLAtelierExecutantParDefautPourLesTachesDeLaVoirieDansLaConfigurationDeLUtilisateurDALROZO {
            get {
                return ResourceManager.GetString("VeuillezRenseignerLAtelierExecutantParDefautPourLesTachesDeLaVoirieDansLaConfigurationDeLUtilisateurDALROZO", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerLAtelierExecutantParDefautPourLesTachesDesBatimentsDansLaConfigurationDeLUtilisateurDALROZO {
            get {
                return ResourceManager.GetString("VeuillezRenseignerLAtelierExecutantParDefautPourLesTachesDesBatimentsDansLaConfigurationDeLUtilisateurDALROZO", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerLAtelierExecutantParDefautPourLesTachesDesEspacesVertsDansLaConfigurationDeLUtilisateurDALROZO {
            get {
                return ResourceManager.GetString("VeuillezRenseignerLAtelierExecutantParDefautPourLesTachesDesEspacesVertsDansLaConfigurationDeLUtilisateurDALROZO", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerLeMagasinParDefautDansLaConfigurationDeLUtilisateurDALROZO {
            get {
                return ResourceManager.GetString("VeuillezRenseignerLeMagasinParDefautDansLaConfigurationDeLUtilisateurDALROZO", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerLeServiceGestionnaireParDefautPourLesDemandesDeFournitureDansLaConfigurationDeLUtilisateurDALROZO {
            get {
                return ResourceManager.GetString("VeuillezRenseignerLeServiceGestionnaireParDefautPourLesDemandesDeFournitureDansLaConfigurationDeLUtilisateurDALROZO", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerLeServiceGestionnaireParDefautPourLesInterventionsDansLaConfigurationDeLUtilisateurDALROZO {
            get {
                return ResourceManager.GetString("VeuillezRenseignerLeServiceGestionnaireParDefautPourLesInterventionsDansLaConfigurationDeLUtilisateurDALROZO", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerLesInformationsDeLInterventionACreer {
            get {
                return ResourceManager.GetString("VeuillezRenseignerLesInformationsDeLInterventionACreer", resourceCulture);
            }
        }
        
        public static string VeuillezRenseignerLeTiersDemandeurParDefautPourLesInterventionsDansLaConfigurationDeLUtilisateurDALROZO {
            get {
                return ResourceManager.GetString("VeuillezRenseignerLeTiersDemandeurParDefautPourLesInterventionsDansLaConfigurationDeLUtilisateurDALROZO", resourceCulture);
            }
        }
        
        public static string VeuillezTrouverCiDessousLesDifferentesAlertes {
            get {
                return ResourceManager.GetString("VeuillezTrouverCiDessousLesDifferentesAlertes", resourceCulture);
            }
        }
        
        public static string Voirie {
            get {
                return ResourceManager.GetString("Voirie", resourceCulture);
            }
        }
        
        public static string Voiries {
            get {
                return ResourceManager.GetString("Voiries", resourceCulture);
            }
        }
        
        public static string VotreApplicationNestAJour {
            get {
                return ResourceManager.GetString("VotreApplicationNestAJour", resourceCulture);
            }
        }
        
        public static string VoulezVousSupprimerCetteConnexion {
            get {
                return ResourceManager.GetString("VoulezVousSupprimerCetteConnexion", resourceCulture);
            }
        }
        
        public static string VousAvezDesAlertesIndiqueesParLeLogicielDalrozo {
            get {
                return ResourceManager.GetString("VousAvezDesAlertesIndiqueesParLeLogicielDalrozo", resourceCulture);
            }
        }
    }
}
