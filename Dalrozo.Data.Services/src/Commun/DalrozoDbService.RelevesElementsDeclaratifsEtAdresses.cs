/*
 * Copies in-memory records into a SQLite database. The records cover characteristic values and
 * readings for equipment and declarative elements, their list selections, equipment,
 * patrimoine-to-declarative-element links, addresses and patrimoine-address links. Each
 * Get...Command builder prepares one parameterized INSERT, and the matching Load... method fills
 * it by parameter name, row by row, reusing that single command inside one transaction that is
 * committed after the last row. Wherever an INSERT has an EtatEntite column it is set to 0, and
 * dates are written as text in the "yyyy-MM-ddTHH:mm:ss.fff" pattern, or as null when a nullable
 * date is empty. Equipment, addresses and patrimoine addresses are deduplicated by Id before
 * insertion, while patrimoine declarative links are read from a service and filtered by the given
 * patrimoine ids. Two last helpers hand back control-model queries from another service.
 */
namespace Dalrozo.Data.Services.Commun
{
    using Dalrozo.Data.DTOs.Commun;
    using Dalrozo.Data.DTOs.Interventions;
    using Dalrozo.Data.DTOs.Patrimoine;
    using Dalrozo.Data.DTOs.References;
    using Dalrozo.Data.Models;
    using Dalrozo.Data.Models.Commun;
    using Dalrozo.Data.Models.Interventions;
    using Dalrozo.Data.Models.Patrimoine;
    using Dalrozo.Data.Models.References;
    using Dalrozo.Data.Services.Interventions;
    using Dalrozo.Data.Services.Patrimoine;
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.IO.Compression;
    using System.Linq;

    public partial class DalrozoDbService : Service, IDalrozoDbService
    {
        #region Méthodes Privées

        /// <summary>
        /// Requete pour charger les EquipementValeurCaracteristiqueReleve.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <param name="listVCR">List VCR.</param>
        private void LoadEquipementReleveCaracteristique(SQLiteConnection connection, EquipementValeurCaracteristiqueReleveDalrozoDb[] listVCR)
        {
            // All rows of the array are inserted inside one transaction. If any ExecuteNonQuery
            // throws, Commit is never reached and the uncommitted transaction is rolled back when
            // disposed, so none of the array's rows are kept. An empty array simply commits an
            // empty transaction.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                // The command comes from GetEQVRCommand, whose SQL and parameter collection must
                // carry the nine names set below. One command serves every row, and only its
                // parameter values change between executions.
                using (SQLiteCommand command = GetEQVRCommand(connection))
                {
                    for (int i = 0; i < listVCR.Length; i++)
                    {
                        EquipementValeurCaracteristiqueReleveDalrozoDb vcr = listVCR[i];

                        // Every parameter is reassigned on each pass, so no value from the
                        // previous row can carry over into the next insert.
                        command.Parameters["$_id"].Value = vcr.Id;
                        // A null TimeStamp leaves the parameter null and the column empty.
                        // Otherwise the value becomes text: four-digit year, month and day joined
                        // by dashes, a literal T, then 24-hour hours, minutes and seconds, and
                        // exactly three millisecond digits.
                        command.Parameters["$TimeStamp"].Value = vcr.TimeStamp.HasValue ? vcr.TimeStamp.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        // EtatEntite is forced to 0 for every inserted reading, whatever state the
                        // source object holds.
                        command.Parameters["$EtatEntite"].Value = 0;
                        command.Parameters["$DateReleve"].Value = vcr.DateReleve.HasValue ? vcr.DateReleve.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        command.Parameters["$EquipementValeurCaracteristiqueId"].Value = vcr.EquipementValeurCaracteristiqueId;
                        command.Parameters["$CaracteristiqueListeId"].Value = vcr.CaracteristiqueListeId;
                        command.Parameters["$ValeurNumerique"].Value = vcr.ValeurNumerique;
                        // ValeurDate follows the same rule as TimeStamp: null stays null, and any
                        // value is stored as text in the same pattern, so date columns from every
                        // loader here sort and compare alike as strings.
                        command.Parameters["$ValeurDate"].Value = vcr.ValeurDate.HasValue ? vcr.ValeurDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        command.Parameters["$ValeurTexte"].Value = vcr.ValeurTexte;

                        command.ExecuteNonQuery();

                    }

                    // Commit happens only after the loop, so either all readings of the array are
                    // stored or, on a failing row, none of them.
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Command edvrCommand.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <returns>Returns SQLiteCommand.</returns>
        private SQLiteCommand GetEDVRCommand(SQLiteConnection connection)
        {
            // Builds the INSERT for ElementValeurCaracteristiqueReleve. The caller owns the
            // returned command and must dispose it, which LoadElementReleveCaracteristique does
            // with a using block.
            SQLiteCommand edvrCommand = new SQLiteCommand(
                "INSERT INTO ElementValeurCaracteristiqueReleve (_id,TimeStamp,EtatEntite,DateReleve,ElementValeurCaracteristiqueId,CaracteristiqueListeId,ValeurNumerique,ValeurDate,ValeurTexte)values ($_id,$TimeStamp,$EtatEntite,$DateReleve,$ElementValeurCaracteristiqueId,$CaracteristiqueListeId,$ValeurNumerique,$ValeurDate,$ValeurTexte)",
                connection);
            // Each parameter name must match a placeholder in the SQL text and the key used by
            // LoadElementReleveCaracteristique, so renaming one means changing all three places.
            // The date parameters are declared as String because they are bound as preformatted
            // text.
            edvrCommand.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
            edvrCommand.Parameters.Add(new SQLiteParameter("$TimeStamp", System.Data.DbType.String));
            edvrCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", System.Data.DbType.Int32));
            edvrCommand.Parameters.Add(new SQLiteParameter("$DateReleve", System.Data.DbType.String));
            edvrCommand.Parameters.Add(new SQLiteParameter("$ElementValeurCaracteristiqueId", System.Data.DbType.Int32));
            edvrCommand.Parameters.Add(new SQLiteParameter("$CaracteristiqueListeId", System.Data.DbType.Int32));
            // ValeurNumerique is typed Decimal, the only column in this statement that is neither
            // an integer nor text.
            edvrCommand.Parameters.Add(new SQLiteParameter("$ValeurNumerique", System.Data.DbType.Decimal));
            edvrCommand.Parameters.Add(new SQLiteParameter("$ValeurDate", System.Data.DbType.String));
            edvrCommand.Parameters.Add(new SQLiteParameter("$ValeurTexte", System.Data.DbType.String));
            return edvrCommand;
        }

        /// <summary>
        /// Requête pour charger les ElementValeurCaracteristiqueRelevee.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <param name="listVCR">Liste ElementValeurCaracteristiqueRelevee.</param>
        private void LoadElementReleveCaracteristique(SQLiteConnection connection, List<ElementValeurCaracteristiqueReleveDalrozoDb> listVCR)
        {
            // Follows the same pattern as the equipment readings, over a List instead of an array:
            // one transaction, one reused command, and a commit after the last row, with nothing
            // kept if a row fails. A null list throws at Count before any row is inserted.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetEDVRCommand(connection))
                {
                    for (int i = 0; i < listVCR.Count; i++)
                    {
                        // The list is indexed rather than enumerated, so its order sets the
                        // insertion order. Each field is read through listVCR[i] again for every
                        // parameter.
                        command.Parameters["$_id"].Value = (listVCR[i]).Id;
                        command.Parameters["$TimeStamp"].Value = (listVCR[i]).TimeStamp.HasValue ? (listVCR[i]).TimeStamp.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        // As for equipment readings, EtatEntite is always written as 0.
                        command.Parameters["$EtatEntite"].Value = 0;
                        command.Parameters["$DateReleve"].Value = listVCR[i].DateReleve.HasValue ? listVCR[i].DateReleve.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        // The parent value goes into ElementValeurCaracteristiqueId. This column
                        // is what sets this table apart from the equipment readings table, whose
                        // otherwise identical INSERT uses EquipementValeurCaracteristiqueId.
                        command.Parameters["$ElementValeurCaracteristiqueId"].Value = listVCR[i].ElementValeurCaracteristiqueId;
                        command.Parameters["$CaracteristiqueListeId"].Value = listVCR[i].CaracteristiqueListeId;
                        command.Parameters["$ValeurNumerique"].Value = listVCR[i].ValeurNumerique;
                        command.Parameters["$ValeurDate"].Value = listVCR[i].ValeurDate.HasValue ? listVCR[i].ValeurDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        command.Parameters["$ValeurTexte"].Value = listVCR[i].ValeurTexte;

                        command.ExecuteNonQuery();

                    }

                    transaction.Commit();
                }
            }
        }

       
        /// <summary>
        /// Command edvclrCommand.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <returns>Returns SQLiteCommand.</returns>
        private SQLiteCommand GetEQVCLRCommand(SQLiteConnection connection)
        {
            // No _id is supplied: this INSERT writes only the state, the reading id and the list
            // entry, so the row key is whatever the table definition gives it.
            SQLiteCommand edvclrCommand = new SQLiteCommand(
               "INSERT INTO EquipementValeurCaractListeReleve (EtatEntite,EquipementValeurCaracteristiqueReleveId,CaracteristiqueListeId)values ($EtatEntite,$EquipementValeurCaracteristiqueReleveId,$CaracteristiqueListeId)",
               connection);
            edvclrCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", System.Data.DbType.Int32));
            edvclrCommand.Parameters.Add(new SQLiteParameter("$EquipementValeurCaracteristiqueReleveId", System.Data.DbType.Int32));
            edvclrCommand.Parameters.Add(new SQLiteParameter("$CaracteristiqueListeId", System.Data.DbType.Int32));
            return edvclrCommand;
        }

        /// <summary>
        /// Requete pour charger les ValeurCaracteristiqueListeReleve.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <param name="listEQVCLR">Liste ValeurCaracteristiqueListeReleve.</param>
        private void LoadEquipementValeurCaracteristiqueListeReleve(SQLiteConnection connection, ValeurCaracteristiqueListeReleve[] listEQVCLR)
        {
            // Writes one row per list selection of an equipment reading, in array order, inside a
            // single transaction committed after the loop.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetEQVCLRCommand(connection))
                {
                    for (int i = 0; i < listEQVCLR.Length; i++)
                    {
                        command.Parameters["$EtatEntite"].Value = 0;
                        // ReleveId of the shared ValeurCaracteristiqueListeReleve type goes into
                        // EquipementValeurCaracteristiqueReleveId here.
                        // LoadElementValeurCaracteristiqueListeReleve sends the same property to
                        // the element reading column instead.
                        command.Parameters["$EquipementValeurCaracteristiqueReleveId"].Value = (listEQVCLR[i]).ReleveId;
                        command.Parameters["$CaracteristiqueListeId"].Value = (listEQVCLR[i]).CaracteristiqueListeId;

                        // Entries are not deduplicated, so a repeated pair of ReleveId and
                        // CaracteristiqueListeId is executed twice, and whether both rows stay
                        // depends on the table's own constraints.
                        command.ExecuteNonQuery();

                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Command edvclrCommand.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <returns>Returns SQLiteCommand.</returns>
        private SQLiteCommand GetEDVCLRCommand(SQLiteConnection connection)
        {
            // Has the same three-column shape as GetEQVCLRCommand but targets
            // ElementValeurCaractListeReleve. Only the reading-id column and parameter name
            // differ, and LoadElementValeurCaracteristiqueListeReleve relies on that exact name.
            SQLiteCommand edvclrCommand = new SQLiteCommand(
                "INSERT INTO ElementValeurCaractListeReleve (EtatEntite,ElementValeurCaracteristiqueReleveId,CaracteristiqueListeId)values ($EtatEntite,$ElementValeurCaracteristiqueReleveId,$CaracteristiqueListeId)",
                connection);
            edvclrCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", System.Data.DbType.Int32));
            edvclrCommand.Parameters.Add(new SQLiteParameter("$ElementValeurCaracteristiqueReleveId", System.Data.DbType.Int32));
            edvclrCommand.Parameters.Add(new SQLiteParameter("$CaracteristiqueListeId", System.Data.DbType.Int32));
            return edvclrCommand;
        }

        /// <summary>
        /// Requête pour charger les ValeurCaracteristiqueListeReleve.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <param name="listEQVCLR">Liste ValeurCaracteristiqueListeReleve.</param>
        private void LoadElementValeurCaracteristiqueListeReleve(SQLiteConnection connection, List<ValeurCaracteristiqueListeReleve> listEQVCLR)
        {
            // Inserts list selections of element readings from a List, in list order, with the
            // same single-transaction, commit-at-end behaviour as the equipment variant.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetEDVCLRCommand(connection))
                {
                    for (int i = 0; i < listEQVCLR.Count; i++)
                    {
                        command.Parameters["$EtatEntite"].Value = 0;
                        command.Parameters["$ElementValeurCaracteristiqueReleveId"].Value = (listEQVCLR[i]).ReleveId;
                        command.Parameters["$CaracteristiqueListeId"].Value = (listEQVCLR[i]).CaracteristiqueListeId;

                        command.ExecuteNonQuery();

                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Commande edDVC.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <returns>Returns SQLiteCommand.</returns>
        private SQLiteCommand GetEDVCCommand(SQLiteConnection connection)
        {
            // At eleven parameters, this is the widest statement here. Besides the reading fields
            // it carries PatrimoineId, CaracteristiqueId and PieceJointeId, and DateReleve comes
            // after the values rather than before.
            SQLiteCommand edvcCommand = new SQLiteCommand(
                "INSERT INTO ElementValeurCaracteristique (_id,TimeStamp,EtatEntite,PatrimoineId,CaracteristiqueId,CaracteristiqueListeId,ValeurNumerique,ValeurDate,ValeurTexte,DateReleve,PieceJointeId) values($_id,$TimeStamp,$EtatEntite,$PatrimoineId,$CaracteristiqueId,$CaracteristiqueListeId,$ValeurNumerique,$ValeurDate,$ValeurTexte,$DateReleve,$PieceJointeId)",
                connection);
            edvcCommand.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
            edvcCommand.Parameters.Add(new SQLiteParameter("$TimeStamp", System.Data.DbType.String));
            edvcCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", System.Data.DbType.Int32));
            edvcCommand.Parameters.Add(new SQLiteParameter("$PatrimoineId", System.Data.DbType.Int32));
            edvcCommand.Parameters.Add(new SQLiteParameter("$CaracteristiqueId", System.Data.DbType.Int32));
            edvcCommand.Parameters.Add(new SQLiteParameter("$CaracteristiqueListeId", System.Data.DbType.Int32));
            edvcCommand.Parameters.Add(new SQLiteParameter("$ValeurNumerique", System.Data.DbType.Decimal));
            edvcCommand.Parameters.Add(new SQLiteParameter("$ValeurDate", System.Data.DbType.String));
            edvcCommand.Parameters.Add(new SQLiteParameter("$ValeurTexte", System.Data.DbType.String));
            edvcCommand.Parameters.Add(new SQLiteParameter("$DateReleve", System.Data.DbType.String));
            edvcCommand.Parameters.Add(new SQLiteParameter("$PieceJointeId", System.Data.DbType.Int32));
            return edvcCommand;
        }

        /// <summary>
        /// Requete pour charger les ElementValeurCaracteristique.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <param name="listEDVC">Liste ElementValeurCaracteristique.</param>
        private void LoadElementDeclaratifPatrimoineValeurCaracteristique(SQLiteConnection connection, List<ElementValeurCaracteristiqueMobile> listEDVC)
        {
            // Inserts current element characteristic values, one per list entry, all in one
            // transaction. Unlike the reading loaders, it then records a synchronisation entry
            // once the rows are committed.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetEDVCCommand(connection))
                {
                    for (int i = 0; i < listEDVC.Count; i++)
                    {
                        command.Parameters["$_id"].Value = (listEDVC[i]).Id;
                        // A null TimeStamp is stored as null, otherwise as text in the shared
                        // millisecond pattern. DateReleve and ValeurDate below follow the same
                        // rule.
                        command.Parameters["$TimeStamp"].Value = listEDVC[i].TimeStamp.HasValue ? (listEDVC[i]).TimeStamp.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        command.Parameters["$EtatEntite"].Value = 0;
                        command.Parameters["$PatrimoineId"].Value = listEDVC[i].PatrimoineId;
                        command.Parameters["$CaracteristiqueId"].Value = listEDVC[i].CaracteristiqueId;
                        command.Parameters["$CaracteristiqueListeId"].Value = listEDVC[i].CaracteristiqueListeId;
                        command.Parameters["$ValeurNumerique"].Value = listEDVC[i].ValeurNumerique;
                        command.Parameters["$ValeurDate"].Value = listEDVC[i].ValeurDate.HasValue ? listEDVC[i].ValeurDate.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        command.Parameters["$ValeurTexte"].Value = listEDVC[i].ValeurTexte;
                        command.Parameters["$DateReleve"].Value = listEDVC[i].DateReleve.HasValue ? listEDVC[i].DateReleve.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        command.Parameters["$PieceJointeId"].Value = listEDVC[i].PieceJointeId;
                        command.ExecuteNonQuery();

                    }

                    transaction.Commit();
                }
            }

            // This call sits outside both using blocks, so it runs only after the transaction has
            // been committed and disposed. If any insert threw, the exception skips it, and no
            // synchronisation is recorded for values that were rolled back.
            LoadSynchronisation(connection, IdentifiantSynchro.ElementValeurCaracteristique);
        }

        /// <summary>
        /// Commande edclCommand.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <returns>Returns SQLiteCommand.</returns>
        private SQLiteCommand GetEDVCLCommand(SQLiteConnection connection)
        {
            // The column ElementDeclaratifValeurCaracteristiqueId is filled from the property of
            // the same name in LoadElementDeclaratifValeurCaracteristiqueListe. As with the other
            // list tables, no _id is passed.
            SQLiteCommand edvclCommand = new SQLiteCommand(
                "INSERT INTO ElementValeurCaractListe (EtatEntite,ElementDeclaratifValeurCaracteristiqueId,CaracteristiqueListeId)values ($EtatEntite,$ElementDeclaratifValeurCaracteristiqueId,$CaracteristiqueListeId)",
                connection);
            edvclCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", System.Data.DbType.Int32));
            edvclCommand.Parameters.Add(new SQLiteParameter("$ElementDeclaratifValeurCaracteristiqueId", System.Data.DbType.Int32));
            edvclCommand.Parameters.Add(new SQLiteParameter("$CaracteristiqueListeId", System.Data.DbType.Int32));
            return edvclCommand;
        }

        /// <summary>
        /// Requete pour charger les ElementValeurCaracteristiqueListe.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <param name="listEDVCL">Liste ElementValeurCaracteristiqueListe.</param>
        private void LoadElementDeclaratifValeurCaracteristiqueListe(SQLiteConnection connection, List<ElementDeclaratifValeurCaracteristiqueListe> listEDVCL)
        {
            // Stores each list choice of a declarative element value as its own row, in list
            // order, inside one committed transaction. Duplicates are not filtered.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetEDVCLCommand(connection))
                {
                    for (int i = 0; i < listEDVCL.Count; i++)
                    {
                        command.Parameters["$EtatEntite"].Value = 0;
                        command.Parameters["$ElementDeclaratifValeurCaracteristiqueId"].Value = (listEDVCL[i]).ElementDeclaratifValeurCaracteristiqueId;
                        command.Parameters["$CaracteristiqueListeId"].Value = (listEDVCL[i]).CaracteristiqueListeId;

                        command.ExecuteNonQuery();

                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Requête pour charger les Equipements.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <param name="listEquipements">Liste Equipements.</param>
        private void LoadEquipements(SQLiteConnection connection, EquipementMobile[] listEquipements)
        {
            // Uses GetEquipementCommand, which must provide $_id, $TimeStamp, $EtatEntite,
            // $Latitude, $Longitude and $Observations, the names bound in the loop below.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetEquipementCommand(connection))
                {
                    // Duplicates are removed by Id before inserting. GroupBy yields groups in
                    // order of first appearance and First takes the earliest object of each, so
                    // ids 5, 7, 5 give two inserts, 5 then 7, and the later 5 is ignored even if
                    // its fields differ.
                    foreach (EquipementMobile equipement in listEquipements.GroupBy(p => p.Id).Select(g => g.First()).ToArray())
                    {
                        command.Parameters["$_id"].Value = equipement.Id;
                        // A missing TimeStamp is written as null. Latitude, Longitude and
                        // Observations are passed through as they are, with no conversion.
                        command.Parameters["$TimeStamp"].Value = equipement.TimeStamp.HasValue ? equipement.TimeStamp.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        command.Parameters["$EtatEntite"].Value = 0;
                        command.Parameters["$Latitude"].Value = equipement.Latitude;
                        command.Parameters["$Longitude"].Value = equipement.Longitude;
                        command.Parameters["$Observations"].Value = equipement.Observations;

                        command.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Requete pour charger les PatrimoineElementDeclaratif.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <param name="listEDPIds">Liste des identifiants de patrimoine retenus.</param>
        private void LoadPatrimoineElementDeclaratif(SQLiteConnection connection, List<int> listEDPIds)
        {

            // Context.Initialize is called with false before the PatrimoineElementDeclaratif query
            // and with true right after it. Because ToList materializes the query between the two
            // calls, the read is complete before the second call.
            Context.Initialize(false);
            // AsNoTracking reads the entities without change tracking. ToList loads every row the
            // service query returns, not only those of the requested patrimoines, and the
            // filtering happens in the loop.
            var listPatrimoineElementDeclaratif = m_patrmoineElementDeclaratifService.Queries().AsNoTracking().ToList();
            Context.Initialize(true);

            // Unlike the other loaders, the SQL and its parameters are built inline here rather
            // than by a Get...Command helper.
            const string sql = "INSERT INTO PatrimoineElementDeclaratif (_id,TimeStamp,EtatEntite,PatrimoineId,ElementDeclaratifId)values ($_id,$TimeStamp,$EtatEntite,$PatrimoineId,$ElementDeclaratifId)";

            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TimeStamp", System.Data.DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$EtatEntite", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$PatrimoineId", System.Data.DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$ElementDeclaratifId", System.Data.DbType.Int32));

                    for (int i = 0; i < listPatrimoineElementDeclaratif.Count; i++)
                    {
                        // Only links whose PatrimoineId appears in listEDPIds are inserted. An
                        // empty listEDPIds inserts nothing but still commits an empty transaction,
                        // and a null one throws on the first link checked.
                        if (listEDPIds.Contains(listPatrimoineElementDeclaratif[i].PatrimoineId))
                        {
                            command.Parameters["$_id"].Value = listPatrimoineElementDeclaratif[i].Id;
                            // This TimeStamp is formatted without a HasValue check, so this entity
                            // exposes it as a non-nullable value and it is never written as null.
                            command.Parameters["$TimeStamp"].Value = listPatrimoineElementDeclaratif[i].TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            command.Parameters["$EtatEntite"].Value = 0;
                            command.Parameters["$PatrimoineId"].Value = listPatrimoineElementDeclaratif[i].PatrimoineId;
                            command.Parameters["$ElementDeclaratifId"].Value = listPatrimoineElementDeclaratif[i].ElementDeclaratifId;
                            command.ExecuteNonQuery();
                        }
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Commande des adresses.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <returns></returns>
        private SQLiteCommand GetAdressesCommand(SQLiteConnection connection)
        {
            // Address rows carry no TimeStamp or EtatEntite. Every field except _id is bound as
            // text, CodePostal included, so leading zeros survive.
            SQLiteCommand adressesCommand = new SQLiteCommand(
                "INSERT INTO Adresses (_id,AdresseResume,Adresse1,CodePostal,Ville)values ($_id,$AdresseResume,$Adresse1,$CodePostal,$Ville)",
                connection);
            adressesCommand.Parameters.Add(new SQLiteParameter("$_id", System.Data.DbType.Int32));
            adressesCommand.Parameters.Add(new SQLiteParameter("$AdresseResume", System.Data.DbType.String));
            adressesCommand.Parameters.Add(new SQLiteParameter("$Adresse1", System.Data.DbType.String));
            adressesCommand.Parameters.Add(new SQLiteParameter("$CodePostal", System.Data.DbType.String));
            adressesCommand.Parameters.Add(new SQLiteParameter("$Ville", System.Data.DbType.String));
            return adressesCommand;
        }

        /// <summary>
        /// Requete pour charger les Adresses.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <param name="listAd">Liste Adresse.</param>
        private void LoadAdresses(SQLiteConnection connection, List<AdresseMobile> listAd)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetAdressesCommand(connection))
                {
                    // Duplicates are dropped by Id, keeping the first occurrence in list order.
                    // For ids 3, 3, 8, the first address with id 3 and the address with id 8 are
                    // inserted.
                    List<AdresseMobile> listAdresses = listAd.GroupBy(p => p.Id).Select(g => g.First()).ToList();

                    for (int i = 0; i < listAdresses.Count; i++)
                    {
                        command.Parameters["$_id"].Value = listAdresses[i].Id;
                        command.Parameters["$AdresseResume"].Value = listAdresses[i].AdresseResume;
                        command.Parameters["$Adresse1"].Value = listAdresses[i].Adresse1;
                        command.Parameters["$CodePostal"].Value = listAdresses[i].CodePostal;
                        command.Parameters["$Ville"].Value = listAdresses[i].Ville;

                        command.ExecuteNonQuery();

                    }

                    transaction.Commit();
                }
            }

            // Records synchronisation for Adresses only after the inserts have been committed. A
            // failing insert throws past this call.
            LoadSynchronisation(connection, IdentifiantSynchro.Adresses);
        }


        /// <summary>
        /// Commande des adresses de patrimoine.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <returns></returns>
        private SQLiteCommand GetPatrimoineAdressesCommand(SQLiteConnection connection)
        {
            // Only the PatrimoineId and AdresseId pair is written: this INSERT has no Id,
            // TimeStamp or state column.
            SQLiteCommand adressesCommand = new SQLiteCommand(
                "INSERT INTO PatrimoinesAdresses (PatrimoineId,AdresseId )values ($PatrimoineId,$AdresseId)",
                connection);
            adressesCommand.Parameters.Add(new SQLiteParameter("$PatrimoineId", System.Data.DbType.Int32));
            adressesCommand.Parameters.Add(new SQLiteParameter("$AdresseId", System.Data.DbType.Int32));


            return adressesCommand;
        }

        /// <summary>
        /// Requete pour charger les PatrimoineAdresses.
        /// </summary>
        /// <param name="connection">Connection.</param>
        /// <param name="listPad">Liste PatrimoineAdresse.</param>
        private void LoadPatrimoineAdresses(SQLiteConnection connection, List<PatrimoineAdresse> listPad)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = GetPatrimoineAdressesCommand(connection))
                {
                    // Deduplication uses Id, which is not itself written. Entries sharing an Id
                    // keep only the first one's pair, while entries with distinct Ids are all
                    // inserted even when their PatrimoineId and AdresseId are the same.
                    List<PatrimoineAdresse> listPatrimoineAdresses = listPad.GroupBy(p => p.Id).Select(g => g.First()).ToList();

                    for (int i = 0; i < listPatrimoineAdresses.Count; i++)
                    {
                        command.Parameters["$PatrimoineId"].Value = listPatrimoineAdresses[i].PatrimoineId;
                        command.Parameters["$AdresseId"].Value = listPatrimoineAdresses[i].AdresseId;

                        command.ExecuteNonQuery();

                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Renvoi ModeControle pour la bdd Dalrozo.
        /// </summary>
        /// <returns></returns>
        private IQueryable<ModeleControleMobile> GetModeleControles()
        {
            // Returns the control-model service's query for the Dalrozo database unchanged, adding
            // no filter or projection.
            return m_modelesControleService.GetModeleControlesForDalrozoDb();
        }

        /// <summary>
        /// Renvoi PointAVerifier pour la bdd Dalrozo.
        /// </summary>
        /// <returns></returns>
        private IQueryable<PointAVerifierDTO> GetPointsAVerifier()
        {
            // Likewise returns the service's points-to-check query unchanged. It is typed as
            // IQueryable, so callers can still compose on it.
            return m_modelesControleService.GetPointsAVerifierForDalrozoDb();
        }

        #endregion Méthodes Privées
    }
}
