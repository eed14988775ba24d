/*
 * Copies reference data, configuration and user rights from the server-side services into a local
 * SQLite database, one table per loader method. Each loader opens its own transaction on the
 * supplied connection, prepares a single parameterised INSERT, reassigns its parameter values for
 * each source row, and commits once at the end. LoadMenus sets the m_need… flags from the user's
 * menu ids, and LoadConfigurationUtilisateur reads those flags after its inserts to demand
 * specific user-configuration codes. Menus must therefore be loaded before user configuration for
 * those checks to apply. The activity type and nature loaders finish by stamping their entry in
 * the Synchro table through LoadSynchronisation.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models;
using System.Data.SQLite;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.References;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.DalrozoMobile.Silo;
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService : Service, IDalrozoDbService
    {
        /// <summary>
        /// Upserts the Synchro row for one data set, keyed by the numeric value of idSynchro. It
        /// tries an INSERT first and falls back to an UPDATE only when the INSERT fails on the
        /// Synchro._id unique constraint. A SQLiteException with any other message is caught
        /// without an update, and the transaction still commits, so the row is left as it was.
        /// </summary>
        private void LoadSynchronisation(SQLiteConnection connection, IdentifiantSynchro idSynchro)
        {            
            m_configurationApplicationService.GetConfigurationApplicationMobile();

            // Both statements bind the same three named parameters, so the insert and update
            // branches fill them identically.
            var insertSynchroQuery = "INSERT INTO Synchro (_id,Identifiant,DateDerniereSynchronisation)values ($_id,$Identifiant,$DateDerniereSynchronisation)";
            var updateSynchroQuery = "UPDATE Synchro SET Identifiant=$Identifiant, DateDerniereSynchronisation=$DateDerniereSynchronisation WHERE (_id=$_id)";
            
            using (var transaction = connection.BeginTransaction())
            {
                try
                {
                    using (var command = new SQLiteCommand(insertSynchroQuery, connection))
                    {
                        command.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
                        command.Parameters.Add(new SQLiteParameter("$Identifiant", System.Data.DbType.String));
                        command.Parameters.Add(new SQLiteParameter("$DateDerniereSynchronisation", System.Data.DbType.String));

                        // Casting the enum to int makes it the primary key, which allows at most
                        // one Synchro row per IdentifiantSynchro value.
                        command.Parameters["$_id"].Value = (int)idSynchro;

                        string label = null;
                        // If GetSynchroLabels has no entry for idSynchro, label stays null and
                        // Identifiant is stored as NULL.
                        GetSynchroLabels().TryGetValue(idSynchro, out label);
                        command.Parameters["$Identifiant"].Value = label;

                        // Local time is stored as text with a literal T, 24-hour clock and
                        // milliseconds, with no time-zone offset. The same format is used for
                        // every timestamp written in this file.
                        command.Parameters["$DateDerniereSynchronisation"].Value = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");

                        command.ExecuteNonQuery();                        
                    }
                }
                catch (SQLiteException ex)
                {
                    // The fallback depends on the exact provider message, including the CRLF. Any
                    // change in its wording sends the exception down the silent path instead of
                    // the UPDATE.
                    if (ex.Message == "constraint failed\r\nUNIQUE constraint failed: Synchro._id")
                    {
                        using (var command = new SQLiteCommand(updateSynchroQuery, connection))
                        {
                            command.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
                            command.Parameters.Add(new SQLiteParameter("$Identifiant", System.Data.DbType.String));
                            command.Parameters.Add(new SQLiteParameter("$DateDerniereSynchronisation", System.Data.DbType.String));

                            command.Parameters["$_id"].Value = (int)idSynchro;

                            string label = null;
                            GetSynchroLabels().TryGetValue(idSynchro, out label);
                            command.Parameters["$Identifiant"].Value = label;
                            command.Parameters["$DateDerniereSynchronisation"].Value = DateTime.Now.ToString("yyyy-MM-ddTHH:mm:ss.fff");

                            command.ExecuteNonQuery();                            
                        }
                    }
                }
                // Reached after a successful insert, after the update, and after an unmatched
                // exception alike.
                transaction.Commit();
            }
        }
        /// <summary>
        /// Writes the single Parameters row, with _id fixed at 1. A second call against the same
        /// database fails on that key, and the exception propagates before Commit, so disposing the
        /// transaction rolls it back.
        /// </summary>
        private void LoadParametres(SQLiteConnection connection, int? AgentId)
        {
            var insertParametresQuery = "INSERT INTO Parametres (_id,Synchronise,AgentId,IsBusinessGeographicEnabled,IsAgentMagasinier,NomUtilisateurDalrozo)values ($_id,$Synchronise,$AgentId,$IsBusinessGeographicEnabled,$IsAgentMagasinier,$NomUtilisateurDalrozo)";

            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = new SQLiteCommand(insertParametresQuery, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Synchronise", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$AgentId", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$IsBusinessGeographicEnabled", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$IsAgentMagasinier", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$NomUtilisateurDalrozo", System.Data.DbType.String));


                    command.Parameters["$_id"].Value = 1;
                    command.Parameters["$Synchronise"].Value = 1;
                    // A null AgentId is stored as 0 rather than NULL.
                    command.Parameters["$AgentId"].Value = AgentId.GetValueOrDefault();
                    command.Parameters["$IsBusinessGeographicEnabled"].Value = 0;
                    // This runs a server query for the connected user's storekeeper role at the
                    // moment of loading, and the answer is stored as 1 or 0.
                    command.Parameters["$IsAgentMagasinier"].Value = IsConnectedUserMagasinier() ? 1 : 0;
                    command.Parameters["$NomUtilisateurDalrozo"].Value = connectedUser.Name;

                    command.ExecuteNonQuery();
                    transaction.Commit();
                }
            }


        }
        /// <summary>
        /// Writes one ConfigurationApplication row per server configuration entry. When a form
        /// setting with ApplicationSettingId equal to the entry's Parameter exists and yields a
        /// non-null value, that value overrides the stored one. Otherwise the entry's own four
        /// values are copied.
        /// </summary>
        private void LoadConfigurationApplication(SQLiteConnection connection)
        {
            // Both lists are materialised up front, so the per-entry lookup below runs in memory
            // rather than issuing a query for each configuration.
            var configurationApplications = m_configurationApplicationService.GetConfigurationApplicationMobile().ToList();
            var formSettingValues = m_applicationSettingFormSettingService.GetData().ToList();
           
            
            var insertConfigAppQuery = "INSERT INTO ConfigurationApplication (_id,TimeStamp,EtatEntite,ValeurTexte,ValeurBool,ValeurInt,ValeurReel)values ($_id,$TimeStamp,$EtatEntite,$ValeurTexte,$ValeurBool,$ValeurInt,$ValeurReel)";
            
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(insertConfigAppQuery, connection)) {

                    command.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TimeStamp", System.Data.DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$EtatEntite", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$ValeurTexte", System.Data.DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$ValeurBool", System.Data.DbType.Decimal));
                    command.Parameters.Add(new SQLiteParameter("$ValeurInt", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$ValeurReel", System.Data.DbType.Decimal));


                    foreach (var configuration in configurationApplications)
                    {
                        // If several form settings share the same ApplicationSettingId, only the
                        // first one found is used.
                        var formSetting = formSettingValues.FirstOrDefault(x => x.ApplicationSettingId == configuration.Parameter); 
                        var newValue = ConfigurationApplicationService.GetFormSettingValue(m_formSettingService, formSetting);

                        command.Parameters["$_id"].Value = configuration.Id;
                        command.Parameters["$TimeStamp"].Value = configuration.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        command.Parameters["$EtatEntite"].Value = 0;

                        // Both conditions are required: a matching form setting whose computed
                        // value is null still falls back to the server values in the else branch.
                        if (formSetting != null && newValue != null) {
                            // Les valeurs des paramètres sont déjà définies au démarrage par le mode de la plateforme choisi par l'utilisateur, il convient donc de remplacer la valeur 
                            command.Parameters["$ValeurTexte"].Value = null;
                            // Clearing all four columns matters because the command is reused.
                            // Without it, values bound for the previous configuration would be
                            // written into this row too.
                            command.Parameters["$ValeurBool"].Value = null;
                            command.Parameters["$ValeurInt"].Value = null;
                            command.Parameters["$ValeurReel"].Value = null;
                            // Only one column receives the override: String goes to ValeurTexte,
                            // Bool and CheckBox go to ValeurBool, and Int goes to ValeurInt. Any
                            // other FormSettingType leaves all four columns NULL, and ValeurReel
                            // is never filled from a form setting.
                            switch (formSetting.FormSettingType) {
                                case FormSettingType.String:
                                    command.Parameters["$ValeurTexte"].Value = newValue;
                                    break;
                                case FormSettingType.Bool:
                                case FormSettingType.CheckBox:
                                    command.Parameters["$ValeurBool"].Value = newValue;
                                    break;
                                case FormSettingType.Int:
                                    command.Parameters["$ValeurInt"].Value = newValue;
                                    break;
                            }

                        } else {
                            command.Parameters["$ValeurTexte"].Value = configuration.TextValue;
                            command.Parameters["$ValeurBool"].Value = configuration.BoolValue;
                            command.Parameters["$ValeurInt"].Value = configuration.IntValue;
                            command.Parameters["$ValeurReel"].Value = configuration.RealValue;
                        }

                        command.ExecuteNonQuery();                        
                    }
                   
                    transaction.Commit();  
                }                
            }
        }
        /// <summary>
        /// Inserts the user's configuration entries, using CodeParametre as _id, and commits them.
        /// It then throws when a menu-driven requirement flagged by LoadMenus has no matching code
        /// among those entries. Because the checks run after the commit, the rows stay written even
        /// when an exception is thrown.
        /// </summary>
        private void LoadConfigurationUtilisateur(SQLiteConnection connection)
        {
            // The result is enumerated by the insert loop and again by each FirstOrDefault check
            // below.
            var configurationUtilisateurs = m_configurationUtilisateurService.GetConfigurationUtilisateurMobile();
            var insertConfigUserQuery = "INSERT INTO ConfigurationUtilisateur (_id,TimeStamp,EtatEntite,ValeurTexte,ValeurBool,ValeurInt)values ($_id,$TimeStamp,$EtatEntite,$ValeurTexte,$ValeurBool,$ValeurInt)";
            
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(insertConfigUserQuery, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TimeStamp", System.Data.DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$EtatEntite", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$ValeurTexte", System.Data.DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$ValeurBool", System.Data.DbType.Decimal));
                    command.Parameters.Add(new SQLiteParameter("$ValeurInt", System.Data.DbType.Int32));

                    foreach (var configurationUtilisateur in configurationUtilisateurs) 
                    {
                        command.Parameters["$_id"].Value = configurationUtilisateur.CodeParametre;
                        command.Parameters["$TimeStamp"].Value = configurationUtilisateur.TimeStamp
                            .ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        command.Parameters["$EtatEntite"].Value = 0;
                        command.Parameters["$ValeurTexte"].Value = configurationUtilisateur.TextValue;
                        command.Parameters["$ValeurBool"].Value = configurationUtilisateur.BoolValue;
                        command.Parameters["$ValeurInt"].Value = configurationUtilisateur.IntValue;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }

            // Each check pairs a flag with one required CodeParametre and throws an exception
            // carrying the localised message that names the missing default. For example, when the
            // flag for building tasks is set and no entry has code 46, the first message is
            // thrown.
            if (m_needServiceExecutantParDefautTachesBAT) {
                if (configurationUtilisateurs.FirstOrDefault(x => x.CodeParametre == 46) == null) { 
                    throw new Exception(Strings.VeuillezRenseignerLAtelierExecutantParDefautPourLesTachesDesBatimentsDansLaConfigurationDeLUtilisateurDALROZO);
                }
            }

            if (m_needServiceExecutantParDefautTachesEV) {
                if (configurationUtilisateurs.FirstOrDefault(x => x.CodeParametre == 49) == null) {
                    throw new Exception(Strings.VeuillezRenseignerLAtelierExecutantParDefautPourLesTachesDesEspacesVertsDansLaConfigurationDeLUtilisateurDALROZO);
                }
            }

            if (m_needServiceExecutantParDefautTachesVO) {
                if (configurationUtilisateurs.FirstOrDefault(x => x.CodeParametre == 52) == null) {
                    throw new Exception(Strings.VeuillezRenseignerLAtelierExecutantParDefautPourLesTachesDeLaVoirieDansLaConfigurationDeLUtilisateurDALROZO);
                }
            }

            if (m_needServiceExecutantParDefautBT) {
                if (configurationUtilisateurs.FirstOrDefault(x => x.CodeParametre == 8) == null) {
                    throw new Exception(Strings.VeuillezRenseignerLAtelierExecutantParDefautPourLesBonsDeTravauxDansLaConfigurationDeLUtilisateurDALROZO);
                }
            }
            if (m_needTiersDemandeurParDefautINT) {
                if (configurationUtilisateurs.FirstOrDefault(x => x.CodeParametre == 6) == null) {
                    throw new Exception(Strings.VeuillezRenseignerLeTiersDemandeurParDefautPourLesInterventionsDansLaConfigurationDeLUtilisateurDALROZO);
                }
            }
            if (m_needGestionnaireParDefautINT) {
                if (configurationUtilisateurs.FirstOrDefault(x => x.CodeParametre == 4) == null) {
                    throw new Exception(Strings.VeuillezRenseignerLeServiceGestionnaireParDefautPourLesInterventionsDansLaConfigurationDeLUtilisateurDALROZO);
                }
            }

            // The storekeeper check also needs the user to hold the storekeeper role now.
            // IsConnectedUserMagasinier is queried again here rather than reusing the value
            // written by LoadParametres.
            if (IsConnectedUserMagasinier() && m_needMagasinParDefaut) {
                
                if (configurationUtilisateurs.FirstOrDefault(x => x.CodeParametre == 2) == null) {
                    throw new Exception(Strings.VeuillezRenseignerLeMagasinParDefautDansLaConfigurationDeLUtilisateurDALROZO);
                }
            }

            if (m_needGestionnaireParDefautDFO) {
                if (configurationUtilisateurs.FirstOrDefault(x => x.CodeParametre == 139) == null) {
                    throw new Exception(Strings.VeuillezRenseignerLeServiceGestionnaireParDefautPourLesDemandesDeFournitureDansLaConfigurationDeLUtilisateurDALROZO);
                }
            }

        }
        /// <summary>
        /// Returns true when the connected user's third party has a storekeeper role that is active
        /// at the current time. Active means DateDeDebut is at or before now, and DateDeFin is
        /// either null or strictly after now. A role ending exactly now therefore does not count,
        /// while one starting exactly now does. A user without CodeTiers gives false without any
        /// query.
        /// </summary>
        private bool IsConnectedUserMagasinier() 
        {
            bool tiersIsMagasinier = false;

            if (connectedUser.CodeTiers != null) {
                //Requête plus courte pour Oracle 12
                if (!Context.IsOracle() || Context.IsOracle12()) {
                    // Here the whole role filter is part of the single Tiers query, and the result
                    // is true only if such a Tiers row is found.
                    tiersIsMagasinier = Set<Tiers>().AsNoTracking().Include(x => x.TiersRoles).FirstOrDefault(x => x.Id == connectedUser.CodeTiers && x.TiersRoles.Count > 0 && x.TiersRoles.FirstOrDefault(tr => tr.RoleId == RoleId.Magasinier && tr.DateDeDebut <= DateTime.Now 
                             && (tr.DateDeFin == null || tr.DateDeFin > DateTime.Now)) != null) != null;
                } else {
                    // Here only the Tiers lookup goes to the database. Its roles are loaded with
                    // Include and filtered in memory with the same date rule, so both branches
                    // give the same answer.
                    var tiers = Set<Tiers>().AsNoTracking().Include(x => x.TiersRoles).FirstOrDefault(x => x.Id == connectedUser.CodeTiers);

                    if (tiers != null) {
                        tiersIsMagasinier = tiers.TiersRoles.FirstOrDefault(tr => tr.RoleId == RoleId.Magasinier && tr.DateDeDebut <= DateTime.Now
                            && ((tr.DateDeFin == null) || (tr.DateDeFin > DateTime.Now))) != null;
                    }
                }
            }

            return tiersIsMagasinier;
        }
        /// <summary>
        /// Loads the user's actions into the Actions table, keeping only the first action for each
        /// Id. For example, two actions with Id 5 become one row, which keeps the INSERT from
        /// repeating a key.
        /// </summary>
        private void LoadActions(SQLiteConnection connection)
        {
            var actions = m_actionsService
                .GetActionsUtilisateur()
                .GroupBy(x => x.Id)
                .Select(x => x.First()).ToList();

            var insertActionsQuery = "INSERT INTO Actions (_id,Fonction,TypeAction,Valeur1,Valeur2,Valeur3)values ($_id,$Fonction,$TypeAction,$Valeur1,$Valeur2,$Valeur3)";
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(insertActionsQuery, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Fonction", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TypeAction", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Valeur1", System.Data.DbType.Decimal));
                    command.Parameters.Add(new SQLiteParameter("$Valeur2", System.Data.DbType.Decimal));
                    command.Parameters.Add(new SQLiteParameter("$Valeur3", System.Data.DbType.Decimal));

                    // The single command is reused for every action; only the six parameter values
                    // change between executions.
                    foreach (var action in actions)
                    {
                        command.Parameters["$_id"].Value = action.Id;
                        command.Parameters["$Fonction"].Value = action.Fonction;
                        command.Parameters["$TypeAction"].Value = action.TypeAction;
                        command.Parameters["$Valeur1"].Value = action.Valeur1;
                        command.Parameters["$Valeur2"].Value = action.Valeur2;
                        command.Parameters["$Valeur3"].Value = action.Valeur3;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
        }
        /// <summary>
        /// Stores each menu id the user can reach. While doing so, it raises the flags that later
        /// make LoadConfigurationUtilisateur require matching defaults. The flags are only ever set
        /// to true in this file, so a flag raised earlier stays raised.
        /// </summary>
        private void LoadMenus(SQLiteConnection connection)
        {
            var menusList = m_utilisateurMenusService.GetMenuIds();

            string insertMenutQuery = "INSERT INTO Menus (_id) values ($_id)";
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(insertMenutQuery, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));

                    foreach (var menu in menusList)
                    {
                        command.Parameters["$_id"].Value = menu;

                        // The row is inserted before the switch, so every id is stored whether or
                        // not it raises a flag.
                        command.ExecuteNonQuery();

                        // A menu id not in EnumMenuDalrozo still casts and is stored; it simply
                        // raises no flag.
                        switch ((EnumMenuDalrozo)menu) { 
                            case EnumMenuDalrozo.TachesBat:
                                m_needServiceExecutantParDefautTachesBAT = true;
                                break;
                            case EnumMenuDalrozo.TachesVO:
                                m_needServiceExecutantParDefautTachesVO = true;
                                break;
                            case EnumMenuDalrozo.TachesEV:
                                m_needServiceExecutantParDefautTachesEV = true;
                                break;
                            // The work-order menu always requires a default executing service and
                            // a default requesting third party. It requires a default managing
                            // service only when the UTILISATEUR_GESTIONNAIRE_INTERVENTION
                            // application setting is true.
                            case EnumMenuDalrozo.BTraitement:
                                m_needServiceExecutantParDefautBT = true;
                                m_needTiersDemandeurParDefautINT = true;
                                if (m_configurationApplicationService.GetValue<bool>(ParametreConfigApplication.UTILISATEUR_GESTIONNAIRE_INTERVENTION)) {
                                    m_needGestionnaireParDefautINT = true;
                                }
                                break;
                            case EnumMenuDalrozo.Magasin:
                                m_needMagasinParDefaut = true;
                                break;
                            // Supply requests add a requirement only when the
                            // BT_DEMANDEFOURNITURE_Active application setting is true. Otherwise
                            // the menu is stored with no flag.
                            case EnumMenuDalrozo.DemandesFournitures:
                                if (m_configurationApplicationService.GetValue<bool>(ParametreConfigApplication.BT_DEMANDEFOURNITURE_Active)) {
                                    m_needGestionnaireParDefautDFO = true;
                                }
                                break;
                        }
                    }
                    transaction.Commit();
                }
            }
        }
        /// <summary>
        /// Copies the non-archived activity types into TypesDActivite and then records the
        /// synchronisation stamp. AsNoTracking keeps the read-only rows out of the change tracker.
        /// </summary>
        private void LoadTypesActivite(SQLiteConnection connection)
        {
            var typesActivite = m_typesActiviteService.Queries().AsNoTracking().Where(x => x.Archive == false);

            var insertTypesActiviteQuery = "INSERT INTO TypesDActivite (_id,LibelleComplet,ParcAuto,UniteTravaux) values ($_id,$LibelleComplet,$ParcAuto,$UniteTravaux)";
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(insertTypesActiviteQuery, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$LibelleComplet", System.Data.DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$ParcAuto", System.Data.DbType.Decimal));
                    command.Parameters.Add(new SQLiteParameter("$UniteTravaux", System.Data.DbType.String));

                    foreach (var typeActivite in typesActivite)
                    {
                        command.Parameters["$_id"].Value = typeActivite.Id;
                        command.Parameters["$LibelleComplet"].Value = typeActivite.LibelleComplet;
                        command.Parameters["$ParcAuto"].Value = typeActivite.ParcAuto;
                        command.Parameters["$UniteTravaux"].Value = typeActivite.UniteTravaux;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }

            // The stamp runs in its own transaction after the commit above. If the stamp fails,
            // the activity types remain written.
            LoadSynchronisation(connection,IdentifiantSynchro.TypesDActivite);
        }
        /// <summary>
        /// Copies every activity nature except those marked RequestOnly, archived ones included.
        /// The Archive flag travels with each row so the local side can tell them apart.
        /// </summary>
        private void LoadNaturesActivite(SQLiteConnection connection)
        {
            var naturesActivite = m_naturesActiviteService.Queries().Where(na => !na.RequestOnly);

            var insertTypesActiviteQuery = "INSERT INTO NaturesDActivite (_id,LibelleComplet,Archive,Autorise) values ($_id,$LibelleComplet,$Archive,$Autorise)";
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(insertTypesActiviteQuery, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$LibelleComplet", System.Data.DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Archive", System.Data.DbType.Decimal));
                    command.Parameters.Add(new SQLiteParameter("$Autorise", System.Data.DbType.Decimal));

                    foreach (var natureActivite in naturesActivite)
                    {
                        command.Parameters["$_id"].Value = natureActivite.Id;
                        command.Parameters["$LibelleComplet"].Value = natureActivite.LibelleComplet;
                        command.Parameters["$Archive"].Value = natureActivite.Archive;
                        command.Parameters["$Autorise"].Value = natureActivite.Autorise;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }

            // As with activity types, the stamp is written in a separate transaction once the data
            // has been committed.
            LoadSynchronisation(connection, IdentifiantSynchro.NaturesDActivite);
        }
    }
}
