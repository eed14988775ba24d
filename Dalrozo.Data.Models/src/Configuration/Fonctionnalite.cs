namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Fonctionnalités dont ActionsService retient les actions; comparées, après conversion en
    /// int, au code_fonction d'une Action. Les trois premières portent les codes des racines
    /// Batiments, Voiries et EspacesVerts de Fonction (800001, 810001, 820001), dont
    /// WsPatrimoineEquipementController lit les droits de création et de modification; les
    /// autres (900001 et suivants) sont hors des plages de ModuleId.
    /// </summary>
    public enum Fonctionnalite
    {
        PlanifierSauvegardeExportationImportation = 800001,
        CSVImportSQL = 810001,
        GestionSauvagardeExportationImportation = 820001,
        GestionArchives = 900004,
        PlagesFichesEmploi = 900005,
        GestionPostesRattaches = 900006,
        GestionFonderieMoule = 900007,
        GestionUsinageFonderie = 900008,
        GestionPiedPoinconRencontre = 900009,
        ExporterEmploiDePoste = 900010,
        FonctionsAdministrationGestionTaches = 900011,
        GestionExigencesPostesSecurite = 900012,
        ComTimeSessionDeVerificationSession = 900013,
        ComTimeSessionDeVerificationVerification = 900014,
        AdministrationTexteMoule = 900015,
        ParametresDeSecuriteConfigurationEnvoiEmail = 900016,
        GestionPilotesParFonderie = 900017,
        GestionPoinconParFonderie = 900018,
        GestionTraçabilité = 900019,
        Diagnostique = 900020,
        GestionTableauEffectifs = 900021,
        SaisieAutomatisationProductionGPMAO = 900022,
        GestionEnvironnements = 900023,
        GestionComptoirDeService = 900024,
        RapportCoutPoste = 900025,
        RapportsEtAnalyseRapportSuiviVisuel = 900026,
        GestionDocumentsUtilisateur = 900027,
        GestionSemelles = 900028
    }
}
