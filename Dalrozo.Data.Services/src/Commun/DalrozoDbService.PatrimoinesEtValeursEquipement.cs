/*
 * Copies asset records and their related data into local SQLite tables, one table per kind of
 * record, so the rows can be read from the local database. Each Get…Command method builds an
 * INSERT with typed, named parameters, and the matching Load… method reuses that one command for
 * every input row, overwriting the values each time. Each loader runs its inserts inside a single
 * transaction and commits only after the last row, so an exception that escapes leaves that batch
 * uncommitted. Some loaders then call LoadSynchronisation with the identifier of the table they
 * filled, and only once the commit has succeeded. LoadPatrimoines also writes the
 * asset-to-attachment link rows, choosing how link failures are handled from the database kind
 * reported by Context.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.DTOs.Commun;
using Dalrozo.Data.DTOs.Interventions;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Utils;
using log4net;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService : Service, IDalrozoDbService
    {
        /// <summary>
        /// Builds the reusable insert for the Patrimoines table with 19 parameters. The parameter
        /// names must match the $ placeholders in the SQL exactly, because LoadPatrimoines looks
        /// each one up by name to set its value. A name missing from the collection makes that
        /// lookup fail for every row.
        /// </summary>
        private SQLiteCommand GetPatrimoineCommand(SQLiteConnection connection)
        {
            SQLiteCommand insertCommand = new SQLiteCommand(
                @"INSERT INTO Patrimoines (_id,TimeStamp,EtatEntite,Text,Libelle,TypePatrimoine,CompleteText,PatrimoinePereId,NumeroPatrimoine1,NumeroPatrimoine2,NumeroPatrimoine3,Quantite,CodeAnalytique,Autorise,Affiche,NaturePatrimoineId,ArchiveMobile,EtatPatrimoineId,TiersId)values ($_id,$TimeStamp,$EtatEntite,$Text,$Libelle,$TypePatrimoine,$CompleteText,$PatrimoinePereId,$NumeroPatrimoine1,$NumeroPatrimoine2,$NumeroPatrimoine3,$Quantite,$CodeAnalytique,$Autorise,$Affiche,$NaturePatrimoineId,$ArchiveMobile,$EtatPatrimoineId,$TiersId)",
                connection);
            // Ids are bound as Int32 and timestamps as DbType.String, because the loaders pass
            // dates already formatted as text rather than as DateTime values.
            insertCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$Text", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$TypePatrimoine", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$CompleteText", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$PatrimoinePereId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$NumeroPatrimoine1", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$NumeroPatrimoine2", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$NumeroPatrimoine3", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$Quantite", DbType.Decimal));
            insertCommand.Parameters.Add(new SQLiteParameter("$CodeAnalytique", DbType.String));
            // Autorise, Affiche and ArchiveMobile are declared with DbType.Decimal.
            // LoadPatrimoines assigns them PAT.Autorise, PAT.Affiche and the literal false.
            insertCommand.Parameters.Add(new SQLiteParameter("$Autorise", DbType.Decimal));
            insertCommand.Parameters.Add(new SQLiteParameter("$Affiche", DbType.Decimal));
            insertCommand.Parameters.Add(new SQLiteParameter("$NaturePatrimoineId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$ArchiveMobile", DbType.Decimal));
            insertCommand.Parameters.Add(new SQLiteParameter("$EtatPatrimoineId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$TiersId", DbType.Int32));
            return insertCommand;
        }

        /// <summary>
        /// Builds a reusable insert for the Equipements table: an id, timestamp and state, plus
        /// latitude and longitude bound as decimals and free-text observations.
        /// </summary>
        private SQLiteCommand GetEquipementCommand(SQLiteConnection connection)
        {
            SQLiteCommand insertCommand = new SQLiteCommand(
                @"INSERT INTO Equipements (_id,TimeStamp,EtatEntite,Latitude,Longitude,Observations)values ($_id,$TimeStamp,$EtatEntite,$Latitude,$Longitude,$Observations)",
                connection);
            insertCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$Latitude", DbType.Decimal));
            insertCommand.Parameters.Add(new SQLiteParameter("$Longitude", DbType.Decimal));
            insertCommand.Parameters.Add(new SQLiteParameter("$Observations", DbType.String));
            return insertCommand;
        }

        /// <summary>
        /// Inserts one Patrimoines row per distinct asset Id and then that asset's
        /// PatrimoinePieceJointe link rows, all inside one transaction on the given connection. The
        /// caller owns the connection and must have it open. An empty input array commits an empty
        /// transaction.
        /// </summary>
        private void LoadPatrimoines(SQLiteConnection connection, PatrimoineDalrozoDb[] listPaDalrozoDb)
        {

            var userActions = m_actionsService.GetActionsUtilisateur();

            var r1 = userActions.Any(x => x.Fonction == ActionName.MODULE_300_PATRIMOINE && x.TypeAction == TypeAction.Unique && x.Valeur2);
            var r2 = userActions.Any(x => x.Fonction == ActionName.MODULE_320_CARACTERISTIQUES && x.TypeAction == TypeAction.Unique && x.Valeur2);
            var r3 = userActions.Any(x => x.Fonction == ActionName.MODULE_310_PIECES_JOINTES && x.TypeAction == TypeAction.Unique && x.Valeur2);

            // The link table statement supplies no _id, TimeStamp or EtatEntite. A link row is
            // just the pair (PatrimoineId, PieceJointeId).
            string insertPiecesJointesSql = @"INSERT INTO PatrimoinePieceJointe (PatrimoineId,PieceJointeId)values ($PatrimoineId,$PieceJointeId)";

            // The asset inserts and the link inserts share this one transaction. In the Oracle-12
            // or non-Oracle path a failing insert throws out of the using blocks before Commit, so
            // none of the batch is committed.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand insertCommand = GetPatrimoineCommand(connection))
                {
                    // This link command is prepared once, outside the loop, and its two parameters
                    // are overwritten for every link written.
                    using (SQLiteCommand insertPiecesJointesCommand = new SQLiteCommand(insertPiecesJointesSql, connection))
                    {
                        insertPiecesJointesCommand.Parameters.Add(new SQLiteParameter("$PatrimoineId", DbType.Int32));
                        insertPiecesJointesCommand.Parameters.Add(new SQLiteParameter("$PieceJointeId", DbType.Int32));

                        // Rows are deduplicated by Id before inserting, keeping the first row of
                        // each group, so a repeated asset Id yields one Patrimoines row. Any
                        // attachments carried only by the dropped duplicates are still found by
                        // the later lookups, which search the full input list.
                        var distinctList = listPaDalrozoDb.GroupBy(p => p.Id)
                            .Select(g => g.First())
                            .ToArray();

                        // Each iteration sets all 19 insert parameters before executing, so no
                        // value carries over from the previous asset.
                        for (int i = 0; i < distinctList.Length; i++)
                        {
                            var PAT = distinctList[i];

                            insertCommand.Parameters["$_id"].Value = PAT.Id;
                            // Timestamps are stored as text with millisecond precision in a
                            // fixed-width year-first layout. A null TimeStamp makes the ?.
                            // expression yield null, so the parameter gets a null value.
                            insertCommand.Parameters["$TimeStamp"].Value = PAT.TimeStamp?.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            // The incoming entity state is not copied; every inserted asset is
                            // marked eEtatEntite.StateNormal.
                            insertCommand.Parameters["$EtatEntite"].Value = eEtatEntite.StateNormal;
                            insertCommand.Parameters["$Text"].Value = PAT.Text;
                            insertCommand.Parameters["$Libelle"].Value = PAT.Libelle;
                            insertCommand.Parameters["$TypePatrimoine"].Value = PAT.TypePatrimoine;
                            // If CompleteText is null or empty, the short Text is stored in its
                            // place. For example, Text "Pompe" with CompleteText "" stores "Pompe"
                            // in both columns.
                            insertCommand.Parameters["$CompleteText"].Value = string.IsNullOrEmpty(PAT.CompleteText) ? PAT.Text : PAT.CompleteText;
                            insertCommand.Parameters["$PatrimoinePereId"].Value = PAT.PatrimoinePereId;
                            insertCommand.Parameters["$NumeroPatrimoine1"].Value = PAT.NumeroPatrimoine1;
                            insertCommand.Parameters["$NumeroPatrimoine2"].Value = PAT.NumeroPatrimoine2;
                            insertCommand.Parameters["$NumeroPatrimoine3"].Value = PAT.NumeroPatrimoine3;
                            insertCommand.Parameters["$Quantite"].Value = PAT.Quantite;
                            insertCommand.Parameters["$CodeAnalytique"].Value = PAT.CodeAnalytique;

                            // Every case, including default, binds PAT.Autorise unchanged. The
                            // stored value is therefore the same for any TypePatrimoine, and a
                            // value outside the enum just takes the default branch.
                            switch ((TypePatrimoine)PAT.TypePatrimoine)
                            {
                                case TypePatrimoine.ENSEMBLE:
                                    insertCommand.Parameters["$Autorise"].Value = PAT.Autorise;
                                    break;
                                case TypePatrimoine.EQUIPEMENT:
                                    insertCommand.Parameters["$Autorise"].Value = PAT.Autorise;
                                    break;
                                case TypePatrimoine.SITE:
                                    insertCommand.Parameters["$Autorise"].Value = PAT.Autorise;
                                    break;
                                default:
                                    insertCommand.Parameters["$Autorise"].Value = PAT.Autorise;
                                    break;
                            }

                            insertCommand.Parameters["$Affiche"].Value = PAT.Affiche;
                            insertCommand.Parameters["$NaturePatrimoineId"].Value = PAT.NaturePatrimoineId;
                            // ArchiveMobile is never taken from the input; each asset loaded here
                            // is written with false.
                            insertCommand.Parameters["$ArchiveMobile"].Value = false;
                            insertCommand.Parameters["$EtatPatrimoineId"].Value = PAT.EtatPatrimoineId;
                            insertCommand.Parameters["$TiersId"].Value = PAT.TiersId;
                            // The asset row is inserted before its links, so within one iteration
                            // a link never refers to an asset Id that has not been written yet.
                            insertCommand.ExecuteNonQuery();

                            // Two link-writing paths follow. When the context is not Oracle, or is
                            // Oracle 12, link insert exceptions propagate and abort the whole
                            // load. For any other Oracle context, each failing link insert is
                            // caught and skipped.
                            if (!Context.IsOracle() || Context.IsOracle12())
                            {
                                // The full-list lookup runs only when the kept row has no
                                // attachment list at all. If the kept row has a list, even an
                                // empty one, only that list is linked, and attachments on
                                // duplicate rows with the same Id are not consulted.
                                if (PAT.PiecesJointes == null)
                                {
                                    // This lookup searches the full input list, so attachments
                                    // carried by other rows with the same Id are still linked to
                                    // this asset, each attachment once.
                                    var piecesJointes = listPaDalrozoDb.Where(x => x.Id == PAT.Id && x.PiecesJointes != null).SelectMany(x => x.PiecesJointes).GroupBy(pj => pj.Id).Select(g => g.First()).ToList();
                                    // Worked example: input rows {Id 7, PiecesJointes null} and
                                    // {Id 7, PiecesJointes [3, 5, 3]}. The first row is kept and
                                    // its list is null, so the lookup gathers 3, 5 and 3,
                                    // deduplicates them to 3 and 5, and writes links (7,3) and
                                    // (7,5).
                                    foreach (var pj in piecesJointes)
                                    {
                                        insertPiecesJointesCommand.Parameters["$PatrimoineId"].Value = PAT.Id;
                                        insertPiecesJointesCommand.Parameters["$PieceJointeId"].Value = pj.Id;
                                        insertPiecesJointesCommand.ExecuteNonQuery();
                                    }

                                    // Skips the remaining link code for this asset, so the link
                                    // branches below never run after this one for the same asset.
                                    continue;
                                }

                                // The kept row's own list is linked as given, without
                                // deduplicating attachment Ids. A repeated Id in the list is
                                // inserted twice, and whatever the table does with the repeat
                                // surfaces here as an exception.
                                foreach (PieceJointe pj in PAT.PiecesJointes)
                                {
                                    insertPiecesJointesCommand.Parameters["$PatrimoineId"].Value = PAT.Id;
                                    insertPiecesJointesCommand.Parameters["$PieceJointeId"].Value = pj.Id;
                                    insertPiecesJointesCommand.ExecuteNonQuery();
                                }

                                // Ends this asset's work in the Oracle-12 or non-Oracle path, so
                                // the exception-tolerant loops below are not reached for it.
                                continue;
                            }

                            // Reached only for an Oracle context that is not Oracle 12. The link
                            // choice is the same as above: a full-list lookup when the kept row
                            // has a null list, otherwise its own list.
                            if (PAT.PiecesJointes == null)
                            {
                                // Same lookup as the branch above: it searches the full input
                                // list, so attachments on other rows with the same Id are
                                // linked.
                                var piecesJointes = listPaDalrozoDb.Where(x => x.Id == PAT.Id && x.PiecesJointes != null).SelectMany(x => x.PiecesJointes).GroupBy(pj => pj.Id).Select(g => g.First()).ToList();
                                foreach (var pj in piecesJointes)
                                {
                                    insertPiecesJointesCommand.Parameters["$PatrimoineId"].Value = PAT.Id;
                                    insertPiecesJointesCommand.Parameters["$PieceJointeId"].Value = pj.Id;
                                    // Any exception from a single link insert is caught and
                                    // dropped. That link is skipped, the loop continues with the
                                    // next attachment, and the transaction still commits at the
                                    // end.
                                    try
                                    {
                                        insertPiecesJointesCommand.ExecuteNonQuery();
                                    }
                                    catch (Exception)
                                    {
                                    }
                                }

                                continue;
                            }

                            // As at the Oracle-12 path, the kept row's own list is linked without
                            // deduplication, but here each failing insert is ignored rather than
                            // aborting the load.
                            foreach (PieceJointe pj in PAT.PiecesJointes)
                            {
                                insertPiecesJointesCommand.Parameters["$PatrimoineId"].Value = PAT.Id;
                                insertPiecesJointesCommand.Parameters["$PieceJointeId"].Value = pj.Id;
                                try
                                {
                                    insertPiecesJointesCommand.ExecuteNonQuery();
                                }
                                catch (Exception)
                                {
                                }
                            }
                        }

                        // Commit happens once, after every asset and link of the batch. Reaching
                        // this line means every insert that was not swallowed succeeded.
                        transaction.Commit();
                    }
                }
            }
        }

        /// <summary>
        /// Builds the reusable insert for InterventionPatrimoine, which links an intervention, a
        /// repair order and a task to an asset, with an Ordre value for its position.
        /// </summary>
        private SQLiteCommand GetInterventionPatrimoineCommand(SQLiteConnection connection)
        {
            SQLiteCommand insertCommand = new SQLiteCommand(
                @"INSERT INTO InterventionPatrimoine (_id,TimeStamp,EtatEntite,InterventionId,OrdreDeReparationId,PatrimoineId,TacheId,Ordre)values ($_id,$TimeStamp,$EtatEntite,$InterventionId,$OrdreDeReparationId,$PatrimoineId,$TacheId,$Ordre)",
                connection);
            insertCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$InterventionId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$OrdreDeReparationId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$PatrimoineId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$TacheId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$Ordre", DbType.Int32));
            return insertCommand;
        }

        /// <summary>
        /// Inserts intervention-to-asset rows in one transaction, then records the synchronisation
        /// for that table. An empty list commits an empty transaction and still calls
        /// LoadSynchronisation.
        /// </summary>
        private void LoadInterventionPatrimoines(SQLiteConnection connection, List<InterventionPatrimoine> listIpa)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand insertCommand = GetInterventionPatrimoineCommand(connection))
                {
                    foreach (InterventionPatrimoine IPA in listIpa)
                    {
                        // Rows with no PatrimoineId are skipped entirely; no row is written for
                        // them, so the table only holds intervention rows tied to an asset.
                        if (IPA.PatrimoineId.HasValue)
                        {
                            insertCommand.Parameters["$_id"].Value = IPA.Id;
                            // TimeStamp is formatted here without ?., unlike the other loaders, so
                            // it is used as a non-null value.
                            insertCommand.Parameters["$TimeStamp"].Value = IPA.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            insertCommand.Parameters["$EtatEntite"].Value = eEtatEntite.StateNormal;
                            insertCommand.Parameters["$InterventionId"].Value = IPA.InterventionId;
                            insertCommand.Parameters["$OrdreDeReparationId"].Value = IPA.OrdreDeReparationId;
                            insertCommand.Parameters["$PatrimoineId"].Value = IPA.PatrimoineId;
                            insertCommand.Parameters["$TacheId"].Value = IPA.TacheId;
                            // InterventionId, OrdreDeReparationId, TacheId and Ordre are passed
                            // through as they are. None of them is checked, unlike PatrimoineId.
                            insertCommand.Parameters["$Ordre"].Value = IPA.Ordre;                            
                            insertCommand.ExecuteNonQuery();
                        }
                    }

                    transaction.Commit();
                }
            }

            // Runs after the using blocks, so it is reached only when every insert and the commit
            // succeeded. An exception escapes before this call.
            LoadSynchronisation(connection, IdentifiantSynchro.InterventionPatrimoine);
        }

        /// <summary>
        /// Builds the reusable insert for EquipementValeurCaracteristique. A characteristic value
        /// can be numeric, a date, text or a list entry, along with a reading date and an optional
        /// attachment id.
        /// </summary>
        private SQLiteCommand GetEQVCCommand(SQLiteConnection connection)
        {
            SQLiteCommand insertCommand = new SQLiteCommand(
                @"INSERT INTO EquipementValeurCaracteristique (_id,TimeStamp,EtatEntite,PatrimoineId,CaracteristiqueId,CaracteristiqueListeId,ValeurNumerique,ValeurDate,ValeurTexte,DateReleve,PieceJointeId)values ($_id,$TimeStamp,$EtatEntite,$PatrimoineId,$CaracteristiqueId,$CaracteristiqueListeId,$ValeurNumerique,$ValeurDate,$ValeurTexte,$DateReleve,$PieceJointeId)",
                connection);
            insertCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$PatrimoineId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$CaracteristiqueId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$CaracteristiqueListeId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$ValeurNumerique", DbType.Decimal));
            insertCommand.Parameters.Add(new SQLiteParameter("$ValeurDate", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$ValeurTexte", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$DateReleve", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$PieceJointeId", DbType.Int32));
            
            return insertCommand;
        }

        /// <summary>
        /// Inserts every characteristic value in the array, without filtering or deduplication, in
        /// one transaction, and afterwards records the synchronisation for this table.
        /// </summary>
        private void LoadEquipementValeurCaracteristique(SQLiteConnection connection, EquipementValeurCaracteristiqueMobile[] listEQVC)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand insertCommand = GetEQVCCommand(connection))
                {
                    for (int i = 0; i < listEQVC.Length; i++)
                    {
                        var eqvc = listEQVC[i];

                        insertCommand.Parameters["$_id"].Value = eqvc.Id;
                        // Uses the same millisecond text format as the other loaders; a null
                        // TimeStamp binds a null value.
                        insertCommand.Parameters["$TimeStamp"].Value = eqvc.TimeStamp?.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        insertCommand.Parameters["$EtatEntite"].Value = eEtatEntite.StateNormal;
                        insertCommand.Parameters["$PatrimoineId"].Value = eqvc.PatrimoineId;
                        insertCommand.Parameters["$CaracteristiqueId"].Value = eqvc.CaracteristiqueId;
                        insertCommand.Parameters["$CaracteristiqueListeId"].Value = eqvc.CaracteristiqueListeId;
                        insertCommand.Parameters["$ValeurNumerique"].Value = eqvc.ValeurNumerique;
                        // ValeurDate and DateReleve are nullable and formatted like TimeStamp. An
                        // absent date yields null rather than a formatted default.
                        insertCommand.Parameters["$ValeurDate"].Value = eqvc.ValeurDate?.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        insertCommand.Parameters["$ValeurTexte"].Value = eqvc.ValeurTexte;
                        insertCommand.Parameters["$DateReleve"].Value = eqvc.DateReleve?.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        insertCommand.Parameters["$PieceJointeId"].Value = eqvc.PieceJointeId;

                        // Every array element is executed as given, so a repeated Id is sent to
                        // the table twice and any resulting exception aborts the batch before
                        // Commit.
                        insertCommand.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
            }
            // As with the intervention rows, this is reached only after a successful commit.
            LoadSynchronisation(connection, IdentifiantSynchro.EquipementValeurCaracteristique);
        }

        /// <summary>
        /// Builds the insert for EquipementValeurCaractListe, which pairs a characteristic value
        /// with a list entry. It supplies no _id or TimeStamp, so both are left to the table
        /// definition.
        /// </summary>
        private SQLiteCommand GetEQVCLCommand(SQLiteConnection connection)
        {
            SQLiteCommand insertCommand = new SQLiteCommand(
                @"INSERT INTO EquipementValeurCaractListe (EtatEntite,EquipementValeurCaracteristiqueId,CaracteristiqueListeId)values ($EtatEntite,$EquipementValeurCaracteristiqueId,$CaracteristiqueListeId)",
                connection);
            insertCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$EquipementValeurCaracteristiqueId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$CaracteristiqueListeId", DbType.Int32));

            return insertCommand;
        }

        /// <summary>
        /// Inserts every value-to-list-entry pair in one transaction, setting each row's state to
        /// StateNormal. Unlike the two preceding loaders, it calls no LoadSynchronisation
        /// afterwards.
        /// </summary>
        private void LoadEquipementValeurCaracteristiqueListe(SQLiteConnection connection, EquipementValeurCaracteristiqueListe[] listEQVCL)
        {
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand insertCommand = GetEQVCLCommand(connection))
                {
                    for (int i = 0; i < listEQVCL.Length; i++)
                    {
                        var eqvcl = listEQVCL[i];

                        // Each of the three parameters is overwritten per row, so values from one
                        // pair never leak into the next.
                        insertCommand.Parameters["$EtatEntite"].Value = eEtatEntite.StateNormal;
                        insertCommand.Parameters["$EquipementValeurCaracteristiqueId"].Value = eqvcl.EquipementValeurCaracteristiqueId;
                        insertCommand.Parameters["$CaracteristiqueListeId"].Value = eqvcl.CaracteristiqueListeId;

                        insertCommand.ExecuteNonQuery();
                    }

                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Builds the reusable insert for EquipementValeurCaracteristiqueReleve: a dated reading of
        /// a characteristic value identified by EquipementValeurCaracteristiqueId. It holds the
        /// same value columns (list entry, numeric, date, text) as EquipementValeurCaracteristique,
        /// with dates bound as text.
        /// </summary>
        private SQLiteCommand GetEQVRCommand(SQLiteConnection connection)
        {
            SQLiteCommand insertCommand = new SQLiteCommand(
                @"INSERT INTO EquipementValeurCaracteristiqueReleve (_id,TimeStamp,EtatEntite,DateReleve,EquipementValeurCaracteristiqueId,CaracteristiqueListeId,ValeurNumerique,ValeurDate,ValeurTexte)values ($_id,$TimeStamp,$EtatEntite,$DateReleve,$EquipementValeurCaracteristiqueId,$CaracteristiqueListeId,$ValeurNumerique,$ValeurDate,$ValeurTexte)",
                connection);
            insertCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$DateReleve", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$EquipementValeurCaracteristiqueId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$CaracteristiqueListeId", DbType.Int32));
            insertCommand.Parameters.Add(new SQLiteParameter("$ValeurNumerique", DbType.Decimal));
            insertCommand.Parameters.Add(new SQLiteParameter("$ValeurDate", DbType.String));
            insertCommand.Parameters.Add(new SQLiteParameter("$ValeurTexte", DbType.String));

            return insertCommand;
        }
    }
}
