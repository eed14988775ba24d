/*
 * Works out, for the user who is currently connected, which configurable actions apply and which
 * three values each action carries for that user. A fixed whitelist of Fonction and TypeAction
 * pairs selects the Action rows. That filtered query then drives two more queries: the user's own
 * UtilisateurAction rows and the GroupeAction rows of the groups the user belongs to. The filtered
 * actions are loaded into memory and left-joined to both sets, so every whitelisted action appears
 * at least once. Its values come from the user row first, then the group row, then the action
 * itself. The result is an in-memory sequence exposed as IQueryable, and the only state kept
 * between calls is the injected context and user service.
 */
using System;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Data.Models.Configuration;
using Action = Dalrozo.Data.Models.Configuration.Action;

namespace Dalrozo.Data.Services.Configuration
{
    /// <summary>
    ///     Classe de fonctionnalité de gestion d'actions
    /// </summary>
    public class ActionsService : ServiceBaseClass<Action>, IActionsService
    {
        /// <summary>
        /// Receives the database context, which is handed straight to the base class, and the user
        /// service that every call to GetActionsUtilisateur asks for the connected user; neither
        /// argument is checked for null here.
        /// </summary>
        public ActionsService(IDbContext dbContext, IUtilisateursService utilisateursService) : base(dbContext)
        {
            // The service is stored, not the user: the connected user is resolved again on each
            // call, so a change of connected user between two calls is reflected in the next
            // result.
            UtilisateursService = utilisateursService;
        }

        /// <summary>
        ///     Service Utilisateur
        /// </summary>
        private IUtilisateursService UtilisateursService { get; set; }

        /// <summary>
        ///     Méthode de récupération d'actions par utilisateur
        /// </summary>
        /// <returns>liste d'actions</returns>
        public IQueryable<Action> GetActionsUtilisateur()
        {
            // Resolved before any query is built, and it must not be null. Its Groupes and Id are
            // read further down, so a null here ends in a NullReferenceException when Groupes is
            // accessed.
            var connectedUser = UtilisateursService.GetConnectedUser();
            // Builds, without running it, the query of Action rows whose Fonction and TypeAction
            // pair is in a fixed whitelist; an action outside these pairs is never returned,
            // whatever user or group rows exist for it. Both sides are cast to int because each
            // feature has its own action-type enum, so TypeAction is matched by number. For
            // example, an action with Fonction CSVImportSQL passes only when its TypeAction equals
            // the number of TypeActionCSVImportSQL.PeutVoir or PeutCharger. The two
            // ComTimeSessionDeVerification features share one action-type enum, each with its own
            // allowed members. A new pair is added as one more OR clause of the same shape.
            var actionsWithSpecificType = Set().Where(
                a => ((int) a.Fonction == (int) Fonctionnalite.PlanifierSauvegardeExportationImportation
                      && ((int) a.TypeAction == (int) TypeActionPlanifierSauvegardeExportationImportation.PeutVoir ||
                          (int) a.TypeAction == (int) TypeActionPlanifierSauvegardeExportationImportation.PeutModifier ||
                          (int) a.TypeAction == (int) TypeActionPlanifierSauvegardeExportationImportation.PeutExecuter ||
                          (int) a.TypeAction == (int) TypeActionPlanifierSauvegardeExportationImportation.PeutSupprimer))
                     || ((int) a.Fonction == (int) Fonctionnalite.CSVImportSQL
                         && ((int) a.TypeAction == (int) TypeActionCSVImportSQL.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionCSVImportSQL.PeutCharger))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionSauvagardeExportationImportation
                         && ((int) a.TypeAction == (int) TypeActionGestionSauvagardeExportationImportation.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionGestionSauvagardeExportationImportation.PeutModifier ||
                             (int) a.TypeAction == (int) TypeActionGestionSauvagardeExportationImportation.PeutSupprimer ||
                             (int) a.TypeAction == (int) TypeActionGestionSauvagardeExportationImportation.PeutSauvegarder))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionArchives
                         && ((int) a.TypeAction == (int) TypeActionGestionArchives.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionGestionArchives.PeutModifier ||
                             (int) a.TypeAction == (int) TypeActionGestionArchives.PeutSupprimer))
                     || ((int) a.Fonction == (int) Fonctionnalite.PlagesFichesEmploi
                         && ((int) a.TypeAction == (int) TypeActionPlageFichesEmploi.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionPlageFichesEmploi.PeutSupprimer))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionPostesRattaches
                         && ((int) a.TypeAction == (int) TypeActionGestionDesPostesRattaches.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionGestionDesPostesRattaches.PeutExporter ||
                             (int) a.TypeAction == (int) TypeActionGestionDesPostesRattaches.PeutSupprimer))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionFonderieMoule
                         && ((int) a.TypeAction == (int) TypeActionGestionFonderieMoule.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionGestionFonderieMoule.PeutModifier ||
                             (int) a.TypeAction == (int) TypeActionGestionFonderieMoule.PeutSupprimer))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionUsinageFonderie
                         && ((int) a.TypeAction == (int) TypeActionGestionUsinageFonderie.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionGestionUsinageFonderie.PeutModifier ||
                             (int) a.TypeAction == (int) TypeActionGestionUsinageFonderie.PeutSupprimer ||
                             (int) a.TypeAction == (int) TypeActionGestionUsinageFonderie.PeutPlanifier))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionPiedPoinconRencontre
                         && ((int) a.TypeAction == (int) TypeActionGestionPiedPoinconRencontre.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionGestionPiedPoinconRencontre.PeutModifier ||
                             (int) a.TypeAction == (int) TypeActionGestionPiedPoinconRencontre.PeutSupprimer ||
                             (int) a.TypeAction == (int) TypeActionGestionPiedPoinconRencontre.PeutExporter))
                     || ((int) a.Fonction == (int) Fonctionnalite.ExporterEmploiDePoste
                         && (int) a.TypeAction == (int) TypeActionExporterEmploiDePoste.PeutExporter)
                     || ((int) a.Fonction == (int) Fonctionnalite.FonctionsAdministrationGestionTaches
                         && ((int) a.TypeAction == (int) TypeActionFonctionsAdministrationGestionTaches.PeutVoirMesTaches ||
                             (int) a.TypeAction == (int) TypeActionFonctionsAdministrationGestionTaches.PeutVoirTout ||
                             (int) a.TypeAction ==
                             (int) TypeActionFonctionsAdministrationGestionTaches.PeutSupprimerOuModifierTout ||
                             (int) a.TypeAction == (int) TypeActionFonctionsAdministrationGestionTaches.PeutSupprimerOuModifier
                            ))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionExigencesPostesSecurite
                         && ((int) a.TypeAction == (int) TypeActionGestionExigencesPostesSecurite.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionGestionExigencesPostesSecurite.PeutModifier ||
                             (int) a.TypeAction == (int) TypeActionGestionExigencesPostesSecurite.PeutImporter ||
                             (int) a.TypeAction == (int) TypeActionGestionExigencesPostesSecurite.PeutExporter))
                     || ((int) a.Fonction == (int) Fonctionnalite.ComTimeSessionDeVerificationSession
                         && ((int) a.TypeAction == (int) TypeActionComTimeSessionDeVerification.PeutVoirSession ||
                             (int) a.TypeAction == (int) TypeActionComTimeSessionDeVerification.PeutCreerSession ||
                             (int) a.TypeAction == (int) TypeActionComTimeSessionDeVerification.PeutSupprimerSession ||
                             (int) a.TypeAction == (int) TypeActionComTimeSessionDeVerification.PeutPlanifierSession ||
                             (int) a.TypeAction == (int) TypeActionComTimeSessionDeVerification.PeutEditerRapportsSession))
                     || ((int) a.Fonction == (int) Fonctionnalite.ComTimeSessionDeVerificationVerification
                         && ((int) a.TypeAction == (int) TypeActionComTimeSessionDeVerification.PeutVoirSession ||
                             (int) a.TypeAction == (int) TypeActionComTimeSessionDeVerification.PeutCreerVerification ||
                             (int) a.TypeAction == (int) TypeActionComTimeSessionDeVerification.PeutSupprimerVerification ||
                             (int) a.TypeAction == (int) TypeActionComTimeSessionDeVerification.PeutPlanifierVerification))
                     || ((int) a.Fonction == (int) Fonctionnalite.AdministrationTexteMoule
                         && ((int) a.TypeAction == (int) TypeActionAdministrationTexteMoule.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionAdministrationTexteMoule.PeutExporter))
                     || ((int) a.Fonction == (int) Fonctionnalite.ParametresDeSecuriteConfigurationEnvoiEmail
                         && ((int) a.TypeAction == (int) TypeActionConfigurationEnvoiEmail.PeutVoir ||
                             (int) a.TypeAction == (int) TypeActionConfigurationEnvoiEmail.PeutModifier))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionPilotesParFonderie
                         && ((int) a.TypeAction == (int) TypeActionGestionPilotesParFonderie.PeutVoir
                             || (int) a.TypeAction == (int) TypeActionGestionPilotesParFonderie.PeutImporter
                             || (int) a.TypeAction == (int) TypeActionGestionPilotesParFonderie.PeutExporter))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionPoinconParFonderie
                         && ((int) a.TypeAction == (int) TypeActionGestionPoinconsParFonderie.PeutVoir
                             || (int) a.TypeAction == (int) TypeActionGestionPoinconsParFonderie.PeutImporter
                             || (int) a.TypeAction == (int) TypeActionGestionPoinconsParFonderie.PeutExporter))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionTraçabilité
                         && (int) a.TypeAction == (int) TypeActionGestionTraçabilité.PeutVoir)
                     || ((int) a.Fonction == (int) Fonctionnalite.Diagnostique
                         && ((int) a.TypeAction == (int) TypeActionDiagnostique.CreerTest ||
                             (int) a.TypeAction == (int) TypeActionDiagnostique.PeutVoir))
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionTableauEffectifs
                         && (int) a.TypeAction == (int) TypeActionGestionTableauEffectifs.PeutVoir)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionTableauEffectifs
                         && (int) a.TypeAction == (int) TypeActionGestionTableauEffectifs.PeutCreer)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionTableauEffectifs
                         && (int) a.TypeAction == (int) TypeActionGestionTableauEffectifs.PeutSupprimer)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutVoir)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutModifier)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutSupprimer)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutSupprimerBilletePourProductionFaite)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutSupprimerBillePourProductionFaite)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutCreer)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutFaireSeulementDesBillets)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutProduire)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutImporter)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutMarquerHautEtBasTemporaire)
                     || ((int) a.Fonction == (int) Fonctionnalite.SaisieAutomatisationProductionGPMAO
                         && (int) a.TypeAction == (int) TypeActionGpmao.PeutSupprimerSelonGpmDe)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionEnvironnements
                         && (int) a.TypeAction == (int) TypeActionGestionEnvironnements.PeutVoir)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionEnvironnements
                         && (int) a.TypeAction == (int) TypeActionGestionEnvironnements.PeutCreer)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionEnvironnements
                         && (int) a.TypeAction == (int) TypeActionGestionEnvironnements.PeutModifier)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionEnvironnements
                         && (int) a.TypeAction == (int) TypeActionGestionEnvironnements.PeutSupprimer)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionComptoirDeService
                         && (int) a.TypeAction == (int) TypeActionGestionComptoirDeService.PeutVoir)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionComptoirDeService
                         && (int) a.TypeAction == (int) TypeActionGestionComptoirDeService.PeutModifier)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionComptoirDeService
                         && (int) a.TypeAction == (int) TypeActionGestionComptoirDeService.PeutSupprimer)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionComptoirDeService
                         && (int) a.TypeAction == (int) TypeActionGestionComptoirDeService.PeutModifierDescription)
                     || ((int) a.Fonction == (int) Fonctionnalite.RapportCoutPoste
                         && (int) a.TypeAction == (int) TypeActionRapportCoutPoste.PeutVoir)
                     || ((int) a.Fonction == (int) Fonctionnalite.RapportCoutPoste
                         && (int) a.TypeAction == (int) TypeActionRapportCoutPoste.PeutAfficherCoutDeRevient)
                     || ((int) a.Fonction == (int) Fonctionnalite.RapportsEtAnalyseRapportSuiviVisuel
                         && (int) a.TypeAction == (int) TypeActionRapportSuiviVisuel.PeutVoir)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionDocumentsUtilisateur
                         && (int) a.TypeAction == (int) TypeActionGestionDocumentUtilisateur.PeutVoir)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionDocumentsUtilisateur
                         && (int) a.TypeAction == (int) TypeActionGestionDocumentUtilisateur.PeutCreer)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionDocumentsUtilisateur
                         && (int) a.TypeAction == (int) TypeActionGestionDocumentUtilisateur.PeutModifier)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionDocumentsUtilisateur
                         && (int) a.TypeAction == (int) TypeActionGestionDocumentUtilisateur.PeutSupprimer)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionSemelles
                         && (int) a.TypeAction == (int) TypeActionGestionSemelles.PeutVoir)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionSemelles
                         && (int) a.TypeAction == (int) TypeActionGestionSemelles.PeutCreer)
                     || ((int) a.Fonction == (int) Fonctionnalite.GestionSemelles
                         && (int) a.TypeAction == (int) TypeActionGestionSemelles.PeutSupprimer));

            // Ids of the groups the connected user belongs to, taken from the user's Groupes
            // collection. It is a deferred sequence, read when groupeActions is enumerated rather
            // than at this point. A user with no groups gives an empty sequence, so Any is false
            // for every row and groupeActions comes out empty.
            var userGroupes = connectedUser.Groupes.Select(g => g.Id);
            // GroupeAction rows for the whitelisted actions that belong to one of the user's
            // groups. The join serves only to restrict ActionId to the filtered actions; the
            // action half of each pair is dropped by the final Select. The query runs once, when
            // the GroupJoin below enumerates it to build its lookup. A user in two groups that
            // each hold a row for the same action yields two rows here for that action.
            var groupeActions = Set<GroupeAction>()
                .Join(actionsWithSpecificType,
                    ga => ga.ActionId,
                    action => action.Id,
                    (ga, action) => new {ga, action})
                .Where(h => userGroupes.Any(id => id == h.ga.GroupeId))
                .Select(h => h.ga);

            // UtilisateurAction rows of the connected user for the whitelisted actions, joined
            // only to restrict ActionId to that list. The user Id is captured from connectedUser
            // when the query is built. Like groupeActions, it runs once, when the in-memory
            // GroupJoin below enumerates it.
            var userActions = Set<UtilisateurAction>()
                .Join(actionsWithSpecificType,
                    ua => ua.ActionId,
                    action => action.Id,
                    (ua, action) => new {ua, action})
                .Where(h => connectedUser.Id == h.ua.UtilisateurId)
                .Select(h => h.ua);

            // ToList runs the whitelist query and everything after it is LINQ to Objects. The
            // actions are left-joined to the user rows and then to the group rows with GroupJoin
            // plus SelectMany over DefaultIfEmpty, so an action with no match still appears once
            // with ua or ga null. Each Valeur uses the user row if present, else the group row,
            // else the action's own value. Example: Valeur1 5 on the action, no user row, and a
            // group row with 8 gives 8; adding a user row with 3 gives 3. One user row plus two
            // group rows gives two Actions with the same Id, both carrying 3.
            var connectedUserActions = actionsWithSpecificType.ToList().GroupJoin(
                    userActions,
                    a => a.Id,
                    ua => ua.ActionId,
                    (a, uas) => new {a, uas})
                .SelectMany(
                    a => a.uas.DefaultIfEmpty(),
                    (a, ua) => new {a, ua})
                .GroupJoin(
                    groupeActions,
                    a => a.a.a.Id,
                    ga => ga.ActionId,
                    (a, gas) => new {a, gas})
                .SelectMany(
                    a => a.gas.DefaultIfEmpty(),
                    (a, ga) => new Action
                    {
                        Fonction = a.a.a.a.Fonction,
                        Id = a.a.a.a.Id,
                        TypeAction = a.a.a.a.TypeAction,
                        Valeur1 = a.a.ua == null && ga == null
                            ? a.a.a.a.Valeur1
                            : a.a.ua == null ? ga.Valeur1 : a.a.ua.Valeur1,
                        Valeur2 = a.a.ua == null && ga == null
                            ? a.a.a.a.Valeur2
                            : a.a.ua == null ? ga.Valeur2 : a.a.ua.Valeur2,
                        Valeur3 = a.a.ua == null && ga == null
                            ? a.a.a.a.Valeur3
                            : a.a.ua == null ? ga.Valeur3 : a.a.ua.Valeur3
                    }).AsQueryable();

            // The returned items are new Action instances built in memory, carrying only Fonction,
            // Id, TypeAction and the three values. They are not the instances loaded by the
            // context, so editing them does not change stored rows through that context. Because
            // AsQueryable only wraps the in-memory list, any filter or ordering a caller adds runs
            // in memory over these objects rather than as a database query.
            return connectedUserActions;
        }
    }
}
