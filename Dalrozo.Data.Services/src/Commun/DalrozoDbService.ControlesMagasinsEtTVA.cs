/*
 * Copies reference and control data into an SQLite database, one table per method: control models,
 * points to check, controls, intervention controls with their checked points, stores (Magasins)
 * and VAT rates. Each table has a pair of methods: one builds a parameterised INSERT command, and
 * a Load method reuses that command for every row inside a single transaction and commits at the
 * end. The private Get wrappers pass the lists of ids on to the injected services and return
 * collections whose types match the Load parameters. The array from GetInterventionControles is
 * both loaded directly and passed to GetInterventionControlePointsAVerifier. Most Load methods
 * call LoadSynchronisation with their table's identifier after the commit.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data;
using System.Data.SQLite;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;

using Dalrozo.Data.Services.Magasins;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Services.Interventions;

using Dalrozo.Utils;

using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.DTOs.Interventions;

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService : Service, IDalrozoDbService
    {

        /// <summary>
        /// Passes listPas straight to the controls service and returns its list unchanged; the
        /// result has the element type that LoadControles expects.
        /// </summary>
        private List<Controle> GetControles(List<int> listPas)
        {
            return m_controlesService.GetControlesForDalrozoDb(listPas);
        }

        /// <summary>
        /// Needs both the intervention-patrimoine list and the id list, which the service uses to
        /// pick the rows. The returned array feeds LoadInterventionControles and is also the input
        /// of GetInterventionControlePointsAVerifier.
        /// </summary>
        private InterventionControleDalrozoDb[] GetInterventionControles(List<InterventionPatrimoine> listIpa, List<int> listPas)
        {
            return m_interventionControleService.GetInterventionControlesForDalrozoDb(listIpa,listPas);
        }

        /// <summary>
        /// Takes the array returned by GetInterventionControles, so that call must come first. The
        /// resulting list is what LoadInterventionControlePointsAVerifier inserts.
        /// </summary>
        private List<InterventionControlePointAVerifierDTO> GetInterventionControlePointsAVerifier(InterventionControleDalrozoDb[] listIc)
        {
            return m_interventionControlePointAVerifierService.GetInterventionControlePointsAVerifierForDalrozoDb(listIc);
        }

        /// <summary>
        /// The caller owns the returned command and must dispose it; LoadModeleControles does this
        /// with a using block. Each placeholder in the SQL has a parameter with the same name,
        /// because the Load method later sets values through the name indexer.
        /// </summary>
        private SQLiteCommand GetModeleControlesCommand(SQLiteConnection connection)
        {
            SQLiteCommand modeleControleCommand = new SQLiteCommand("INSERT INTO ModelesControle " +
              "(_id,Libelle,CategorieEtatsId,TypeControle," +
              "MasqueTypePatrimoine,MasqueTypeBon,NatureActiviteId,NbOccurrenceMaxi,EtatControleDefautId)" +
              "values ($_id,$Libelle,$CategorieEtatsId,$TypeControle,"
              + "$MasqueTypePatrimoine,$MasqueTypeBon,$NatureActiviteId,$NbOccurrenceMaxi,$EtatControleDefautId)", connection);

            // Parameters are created here without values; LoadModeleControles fills all nine for
            // each row before it executes the command.
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$CategorieEtatsId", DbType.Int32));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$TypeControle", DbType.Int32));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$MasqueTypePatrimoine", DbType.Int32));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$MasqueTypeBon", DbType.Int32));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$NatureActiviteId", DbType.Int32));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$NbOccurrenceMaxi", DbType.Int32));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$EtatControleDefautId", DbType.Int32));
            return modeleControleCommand;
        }

        /// <summary>
        /// The IQueryable is enumerated inside the open transaction, so the query runs while rows
        /// are being inserted. Unlike most Load methods here, this one does not call
        /// LoadSynchronisation after the commit.
        /// </summary>
        private void LoadModeleControles(SQLiteConnection connection, IQueryable<ModeleControleMobile> listMc)
        {

            // Wrapping every insert in one transaction turns many single-row writes into a single
            // commit. If an exception escapes the loop, Commit is never reached and disposing the
            // transaction discards the rows already inserted.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {

                using (SQLiteCommand command = GetModeleControlesCommand(connection))
                {
                    // The same command object is reused for every row. Each parameter is
                    // overwritten on each pass, so a field that was not assigned would keep the
                    // previous row's value.
                    foreach (var mc in listMc)
                    {
                        command.Parameters["$_id"].Value = mc.Id;
                        command.Parameters["$Libelle"].Value = mc.Libelle;
                        command.Parameters["$CategorieEtatsId"].Value = mc.CategorieEtatsId;
                        command.Parameters["$TypeControle"].Value = mc.TypeControle;
                        command.Parameters["$MasqueTypePatrimoine"].Value = mc.MasqueTypePatrimoine;
                        command.Parameters["$MasqueTypeBon"].Value = mc.MasqueTypeBon;
                        command.Parameters["$NatureActiviteId"].Value = mc.NatureActiviteId;
                        command.Parameters["$NbOccurrenceMaxi"].Value = mc.NbOccurrenceMaxi;
                        command.Parameters["$EtatControleDefautId"].Value = mc.EtatControleDefautId;
                        command.ExecuteNonQuery();
                    }

                    // The commit is placed after the loop so that, unless an exception escapes,
                    // all rows are written together. An empty query commits an empty transaction.
                    transaction.Commit();
                }

            }

        }

        /// <summary>
        /// Builds the INSERT for PointsAVerifier with five parameters. Their names must match the
        /// placeholders exactly, because LoadPointsAVerifier sets values by name.
        /// </summary>
        private SQLiteCommand GetPointsAVerifierCommand(SQLiteConnection connection)
        {
            SQLiteCommand modeleControleCommand = new SQLiteCommand("INSERT INTO PointsAVerifier " +
              "(_id,ModeleControleId,CategorieEtatsId,Libelle,EtatControleDefautId)" +
              "values ($_id,$ModeleControleId,$CategorieEtatsId,$Libelle,$EtatControleDefautId)", connection);

            modeleControleCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$ModeleControleId", DbType.Int32));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$CategorieEtatsId", DbType.Int32));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
            modeleControleCommand.Parameters.Add(new SQLiteParameter("$EtatControleDefautId", DbType.Int32));
            return modeleControleCommand;
        }

        /// <summary>
        /// Follows the same single-transaction, reused-command pattern as LoadModeleControles and
        /// likewise makes no LoadSynchronisation call. The ModeleControleId of each point is copied
        /// as it is, with no check against the control models loaded earlier.
        /// </summary>
        private void LoadPointsAVerifier(SQLiteConnection connection, IQueryable<PointAVerifierDTO> listPav)
        {

            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {

                using (SQLiteCommand command = GetPointsAVerifierCommand(connection))
                {
                    foreach (var pav in listPav)
                    {
                        command.Parameters["$_id"].Value = pav.Id;
                        command.Parameters["$ModeleControleId"].Value = pav.ModeleControleId;
                        command.Parameters["$CategorieEtatsId"].Value = pav.CategorieEtatsId;
                        command.Parameters["$Libelle"].Value = pav.Libelle;
                        command.Parameters["$EtatControleDefautId"].Value = pav.EtatControleDefautId;
                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }

            }

        }


        /// <summary>
        /// Lists the 21 Controles columns in the same order as the VALUES placeholders. Dates,
        /// timestamps and periodicity labels are bound as strings and counters and ids as Int32.
        /// Alertable is also bound as Int32.
        /// </summary>
        private SQLiteCommand GetControlesCommand(SQLiteConnection connection)
        {
            SQLiteCommand command = new SQLiteCommand("INSERT INTO Controles " +
              "(" +
              "_id," +
              "TimeStamp," +
              "EtatEntite," +
              "ControlePereId," +
              "PatrimoineId," +
              "ModeleControleId," +
              "Periodicite1," +
              "Periodicite2," +
              "DateDebut," +
              "DateFin," +
              "Observations," +
              "DateDernierControle," +
              "DateProchainControle," +
              "CompteurDernierControle," +
              "CompteurProchainControle," +
              "DernierInterventionControleId," +
              "NbOccurrenceMaxi," +
              "NbControlesEffectues,"  +
              "Alertable," +
              "NbJourAnticipationAlerte," +
              "CompteurAnticipationAlerte" +
              ")" +
              "values ($_id,$TimeStamp,$EtatEntite," +
              "$ControlePereId,$PatrimoineId,$ModeleControleId," +
              "$Periodicite1,$Periodicite2,$DateDebut,$DateFin," +
              "$Observations,$DateDernierControle,$DateProchainControle,$CompteurDernierControle," +
              "$CompteurProchainControle,$DernierInterventionControleId,$NbOccurrenceMaxi," +
              "$NbControlesEffectues,$Alertable,$NbJourAnticipationAlerte,$CompteurAnticipationAlerte)", connection);

            command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$ControlePereId", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$PatrimoineId", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$ModeleControleId", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$Periodicite1", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$Periodicite2", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$DateDebut", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$DateFin", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$Observations", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$DateDernierControle", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$DateProchainControle", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$CompteurDernierControle", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$CompteurProchainControle", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$DernierInterventionControleId", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$NbOccurrenceMaxi", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("NbControlesEffectues", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$Alertable", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$NbJourAnticipationAlerte", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$CompteurAnticipationAlerte", DbType.Int32));
            return command;
        }

        /// <summary>
        /// The list is indexed rather than enumerated, so its count is fixed when the loop checks
        /// it. After the commit, the synchronisation entry for Controles is written outside the
        /// transaction.
        /// </summary>
        private void LoadControles(SQLiteConnection connection, List<Controle> controles)
        {

            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetControlesCommand(connection))
                {
                    for (int i = 0; i < controles.Count; i++)
                    {

                        command.Parameters["$_id"].Value = controles[i].Id;
                        // TimeStamp and DateDebut are formatted without a null check, while the
                        // other date fields are checked for null first. For example, a time of
                        // 14:05:09 and 250 ms becomes the text "...T14:05:09.250", with the
                        // literal T between date and time and three digits of milliseconds.
                        command.Parameters["$TimeStamp"].Value = controles[i].TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        // EtatEntite is not read from the source object: every inserted control is
                        // marked Actif.
                        command.Parameters["$EtatEntite"].Value = (int)Dalrozo.Data.DTOs.EtatEntite.Actif;
                        command.Parameters["$ControlePereId"].Value = controles[i].ControlePereId;
                        command.Parameters["$PatrimoineId"].Value = controles[i].PatrimoineId;
                        command.Parameters["$ModeleControleId"].Value = controles[i].ModeleControleId;
                        // Only the Libelle text of each periodicity object is stored. A missing
                        // periodicity gives a null value instead of a dereference on null.
                        command.Parameters["$Periodicite1"].Value = controles[i].Periodicite1 == null ? null : controles[i].Periodicite1.Libelle;
                        command.Parameters["$Periodicite2"].Value = controles[i].Periodicite2 == null ? null : controles[i].Periodicite2.Libelle;
                        command.Parameters["$DateDebut"].Value = controles[i].DateDebut.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        // Optional dates are written as null when absent and otherwise in the same
                        // text format as TimeStamp, so all date columns in the table share one
                        // layout.
                        command.Parameters["$DateFin"].Value = controles[i].DateFin == null ? null : controles[i].DateFin.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        command.Parameters["$Observations"].Value = controles[i].Observations;
                        command.Parameters["$DateDernierControle"].Value = controles[i].DateDernierControle != null ? controles[i].DateDernierControle.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        command.Parameters["$DateProchainControle"].Value = controles[i].DateProchainControle != null ? controles[i].DateProchainControle.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        command.Parameters["$CompteurDernierControle"].Value = controles[i].CompteurDernierControle;
                        command.Parameters["$CompteurProchainControle"].Value = controles[i].CompteurProchainControle;
                        command.Parameters["$DernierInterventionControleId"].Value = controles[i].DernierInterventionControleId;
                        command.Parameters["$NbOccurrenceMaxi"].Value = controles[i].NbOccurrenceMaxi;
                        command.Parameters["NbControlesEffectues"].Value = controles[i].NbControlesEffectues;
                        command.Parameters["$Alertable"].Value = controles[i].Alertable;
                        command.Parameters["$NbJourAnticipationAlerte"].Value = controles[i].NbJourAnticipationAlerte;
                        command.Parameters["$CompteurAnticipationAlerte"].Value = controles[i].CompteurAnticipationAlerte;
                        
                        command.ExecuteNonQuery();
                    }

                    // The commit comes before LoadSynchronisation is called below, so the
                    // synchronisation step sees the inserted rows and is not part of this
                    // transaction.
                    transaction.Commit();
                }
            }

            // Called only once the transaction block has completed. An exception during the
            // inserts skips this call.
            this.LoadSynchronisation(connection, DalrozoDbService.IdentifiantSynchro.Controles);
        }


        /// <summary>
        /// Builds the INSERT for InterventionControle. NumeroBon and Commentaires are bound as
        /// strings, and Date and TimeStamp as formatted text.
        /// </summary>
        private SQLiteCommand GetInterventionControlesCommand(SQLiteConnection connection)
        {
            SQLiteCommand command = new SQLiteCommand("INSERT INTO InterventionControle " +
              "(_id,TimeStamp,EtatEntite,Date,EtatControleId,InterventionPatrimoineId,"+
              "Commentaires,CompteurControle,ControleId,NumeroBon)values ($_id,$TimeStamp,$EtatEntite,$Date,"
              + "$EtatControleId,$InterventionPatrimoineId,$Commentaires,$CompteurControle,$ControleId,$NumeroBon)", connection);

            command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$Date", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$EtatControleId", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$InterventionPatrimoineId", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$Commentaires", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$CompteurControle", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$ControleId", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$NumeroBon", DbType.String));
            return command;
        }

        /// <summary>
        /// Inserts each intervention control in one transaction, then records the synchronisation
        /// for InterventionControle. Unlike LoadControles, each row is wrapped in its own try
        /// block.
        /// </summary>
        private void LoadInterventionControles(SQLiteConnection connection, InterventionControleDalrozoDb[] listIc)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetInterventionControlesCommand(connection))
                {
                    for (int i =0; i< listIc.Length; i++)
                    {
                        // Any exception from a row, whether it comes from reading the object or
                        // from the insert, is caught and discarded. The loop then goes on with the
                        // next index, and the commit still happens for the rows that were
                        // inserted.
                        try
                        {
                            InterventionControleDalrozoDb ic = listIc[i];

                            command.Parameters["$_id"].Value = ic.Id;
                            // TimeStamp is nullable here, unlike on Controle, so a missing value
                            // is passed as null rather than formatted.
                            command.Parameters["$TimeStamp"].Value = ic.TimeStamp.HasValue ? ic.TimeStamp.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                            command.Parameters["$EtatEntite"].Value = (int)Dalrozo.Data.DTOs.EtatEntite.Actif;
                            command.Parameters["$Date"].Value = ic.Date.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            command.Parameters["$EtatControleId"].Value = ic.EtatControleId;
                            command.Parameters["$InterventionPatrimoineId"].Value = ic.InterventionPatrimoineId;
                            command.Parameters["$Commentaires"].Value = ic.Commentaires;
                            command.Parameters["$CompteurControle"].Value = ic.CompteurControle;
                            command.Parameters["$ControleId"].Value = ic.ControleId;
                            command.Parameters["$NumeroBon"].Value = ic.NumeroBon;
                            
                            command.ExecuteNonQuery();
                        }
                        catch (Exception)
                        {

                        }
                    }

                    // Reached even when some rows failed, because their exceptions were swallowed
                    // inside the loop.
                    transaction.Commit();
                }
            }

            // Runs after the commit, whether or not every row of the array could be inserted.
            this.LoadSynchronisation(connection, DalrozoDbService.IdentifiantSynchro.InterventionControle);
        }


        /// <summary>
        /// Builds the seven-column INSERT for InterventionControlePointsAVerifier.
        /// InterventionControleId is the key that links each row to the intervention controls
        /// inserted by LoadInterventionControles.
        /// </summary>
        private SQLiteCommand GetInterventionControlePointsAVerifierCommand(SQLiteConnection connection)
        {
            SQLiteCommand command = new SQLiteCommand("INSERT INTO InterventionControlePointsAVerifier " +
              "(_id,TimeStamp,EtatEntite,InterventionControleId,PointAVerifierId,EtatId,Commentaires)" +
              "values ($_id,$TimeStamp,$EtatEntite,$InterventionControleId,$PointAVerifierId,$EtatId,"
              + "$Commentaires)", connection);

            command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
            command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$InterventionControleId", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$PointAVerifierId", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$EtatId", DbType.Int32));
            command.Parameters.Add(new SQLiteParameter("$Commentaires", DbType.String));

            return command;
        }

        /// <summary>
        /// Uses the same per-row catch as LoadInterventionControles, so failing rows are left out
        /// while the rest are committed.
        /// </summary>
        private void LoadInterventionControlePointsAVerifier(SQLiteConnection connection, List<InterventionControlePointAVerifierDTO> listIcpav)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetInterventionControlePointsAVerifierCommand(connection))
                {
                    for (int i=0;i< listIcpav.Count;i++)
                    {
                        // A bare catch is used here, so an exception from a row is caught and
                        // dropped, and the loop moves on to the next item.
                        try
                        {
                            command.Parameters["$_id"].Value = listIcpav[i].Id;
                            command.Parameters["$TimeStamp"].Value = listIcpav[i].TimeStamp.HasValue ? listIcpav[i].TimeStamp.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                            command.Parameters["$EtatEntite"].Value = (int)Dalrozo.Data.DTOs.EtatEntite.Actif;
                            command.Parameters["$InterventionControleId"].Value = listIcpav[i].InterventionControleId;
                            command.Parameters["$PointAVerifierId"].Value = listIcpav[i].PointAVerifierId;
                            command.Parameters["$EtatId"].Value = listIcpav[i].EtatId;
                            command.Parameters["$Commentaires"].Value = listIcpav[i].Commentaires;

                            command.ExecuteNonQuery();
                        }
                        catch
                        {

                        }
                        
                    }

                    transaction.Commit();
                }
            }

            // Written after the transaction for the checked points has been committed.
            this.LoadSynchronisation(connection, DalrozoDbService.IdentifiantSynchro.InterventionControlePointsAVerifier);
        }


        /// <summary>
        /// Builds its command inline instead of through a separate Get method. Otherwise it follows
        /// the same pattern: one transaction, the same command reused for each row, and a
        /// synchronisation entry for Magasins after the commit.
        /// </summary>
        private void LoadMagasins(SQLiteConnection connection, IQueryable<Magasin> magasins)
        {
            // Number is bound as a string (DbType.String), not as a numeric type.
            string insertionCommand = "INSERT INTO Magasins (_id,Libelle,Number) values ($_id,$Libelle,$Number)";
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = new SQLiteCommand(insertionCommand, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Number", DbType.String));

                    // Enumerating the IQueryable runs the store query here, inside the open
                    // transaction.
                    foreach (Magasin magasin in magasins)
                    {
                        command.Parameters["$_id"].Value = magasin.Id;
                        command.Parameters["$Libelle"].Value = magasin.Libelle;
                        command.Parameters["$Number"].Value = magasin.Number;
                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
            }

            this.LoadSynchronisation(connection, DalrozoDbService.IdentifiantSynchro.Magasins);
        }

        /// <summary>
        /// Unlike the other Load methods, this one gets its rows itself from the VAT rate service
        /// instead of taking them as a parameter.
        /// </summary>
        private void LoadTauxDeTVA(SQLiteConnection connection)
        {
            // ToList runs the query completely before the SQLite transaction begins, so no
            // database read is still open while the rows are inserted.
            List<TauxDeTVA> tauxDeTVA = m_tauxDeTVAService.Queries().ToList();

            string insertionCommand = "INSERT INTO TauxDeTVA (_id,Taux) values ($_id,$Taux)";
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = new SQLiteCommand(insertionCommand, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    // The rate is bound with DbType.Decimal.
                    command.Parameters.Add(new SQLiteParameter("$Taux", DbType.Decimal));

                    foreach (TauxDeTVA taux in tauxDeTVA)
                    {
                        command.Parameters["$_id"].Value = taux.Id;
                        command.Parameters["$Taux"].Value = taux.Taux;
                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
            }

            // Records the synchronisation for TauxDeTVA after the commit, as the other table loads
            // in this class do.
            this.LoadSynchronisation(connection, DalrozoDbService.IdentifiantSynchro.TauxDeTVA);
        }
    }

}
