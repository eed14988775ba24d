/*
 * Copies vehicles, attachments and interventions into a local SQLite database, one method per
 * entity type, each running its inserts inside one transaction that is committed after its loop.
 * Each method builds a parameterised INSERT once, declares its parameters, then overwrites their
 * values for every item before executing. Vehicles are written twice, to Vehicules and through the
 * command returned by GetPatrimoineCommand. Attachments store only metadata and then call
 * LoadSynchronisation with the PiecesJointes identifier. Interventions also write link rows to
 * InterventionsPieceJointe, and whether their insert failures are swallowed depends on the Oracle
 * checks on Context.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using System.Web;

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService : Service, IDalrozoDbService, IService
    {
        /// <summary>
        /// Inserts one Vehicules row and one patrimoine row per vehicle, with the same id and
        /// timestamp. A null list throws at the foreach, and an empty list commits an empty
        /// transaction.
        /// </summary>
        private void LoadVehicules(SQLiteConnection connection, List<Vehicule> vehicules)
        {
            string sql = "INSERT INTO Vehicules (_id,TimeStamp,EtatEntite,Utilitaire,Affecte,TypeCoutUtilisation,CoutHoraire,CoutKilometriqueNormal,CoutKilometriqueSupplementaire,CoutForfaitaire,ORV,Compteur)values ($_id,$TimeStamp,$EtatEntite,$Utilitaire,$Affecte,$TypeCoutUtilisation,$CoutHoraire,$CoutKilometriqueNormal,$CoutKilometriqueSupplementaire,$CoutForfaitaire,$ORV,$Compteur)";

            // Commit happens only after every vehicle is written, so an exception from either
            // ExecuteNonQuery leaves the using block with the transaction uncommitted and
            // disposing it rolls back the whole batch.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            using (SQLiteCommand patrimoineCommand = GetPatrimoineCommand(connection))
            {
                // Parameters are declared once and reused; every iteration must assign each of
                // them, otherwise the previous vehicle's value would be inserted again.
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Utilitaire", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$Affecte", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$TypeCoutUtilisation", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$CoutHoraire", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$CoutKilometriqueNormal", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$CoutKilometriqueSupplementaire", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$CoutForfaitaire", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$ORV", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$Compteur", DbType.Int32));

                foreach (Vehicule vehicule in vehicules)
                {
                    command.Parameters["$_id"].Value = vehicule.Id;
                    // Stored as text in the custom year-month-day T
                    // hour:minute:second.milliseconds form, with no time zone marker.
                    command.Parameters["$TimeStamp"].Value = vehicule.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    // Every row loaded here gets EtatEntite 0.
                    command.Parameters["$EtatEntite"].Value = 0;
                    command.Parameters["$Utilitaire"].Value = vehicule.Utilitaire;
                    // The Affecte column is filled from Autorise, the same value later written to
                    // $Autorise on the patrimoine row.
                    command.Parameters["$Affecte"].Value = vehicule.Autorise;

                    // Resolves the cost mode. ParNature means the costs come from the vehicle's
                    // nature rather than from the vehicle itself, so the stored type is never
                    // ParNature after this block.
                    if (vehicule.TypeCoutUtilisation == TypeCoutUtilisationVehicule.ParNature)
                    {
                        // With no nature id the row falls back to Horaire with all four costs at
                        // zero; for example a ParNature vehicle without a nature is stored as
                        // Horaire, 0, 0, 0, 0.
                        if (!vehicule.NaturePatrimoineId.HasValue)
                        {
                            command.Parameters["$TypeCoutUtilisation"].Value = TypeCoutUtilisationVehicule.Horaire;
                            command.Parameters["$CoutHoraire"].Value = 0;
                            command.Parameters["$CoutKilometriqueNormal"].Value = 0;
                            command.Parameters["$CoutKilometriqueSupplementaire"].Value = 0;
                            command.Parameters["$CoutForfaitaire"].Value = 0;
                        }
                        else
                        {
                            // Requires NaturePatrimoine to be populated whenever
                            // NaturePatrimoineId has a value; a null navigation here throws and
                            // rolls back the batch.
                            NaturePatrimoine nature = vehicule.NaturePatrimoine;
                            // Copies the nature's utilitaire defaults, including its own default
                            // cost type.
                            command.Parameters["$TypeCoutUtilisation"].Value = nature.FTypeCoutDefUtilitaire;
                            command.Parameters["$CoutHoraire"].Value = nature.CoutHoraireUtilitaire;
                            command.Parameters["$CoutKilometriqueNormal"].Value = nature.CoutKmNormUtilitaire;
                            command.Parameters["$CoutKilometriqueSupplementaire"].Value = nature.CoutKmSuppUtilitaire;
                            command.Parameters["$CoutForfaitaire"].Value = nature.CoutForfaitaireUtilitaire;
                        }
                    }
                    else
                    {
                        // Any mode other than ParNature keeps the vehicle's own cost type and
                        // amounts unchanged.
                        command.Parameters["$TypeCoutUtilisation"].Value = vehicule.TypeCoutUtilisation;
                        command.Parameters["$CoutHoraire"].Value = vehicule.CoutHoraire;
                        command.Parameters["$CoutKilometriqueNormal"].Value = vehicule.CoutKilometriqueNormal;
                        command.Parameters["$CoutKilometriqueSupplementaire"].Value = vehicule.CoutKilometriqueSupplementaire;
                        command.Parameters["$CoutForfaitaire"].Value = vehicule.CoutForfaitaire;
                    }

                    command.Parameters["$ORV"].Value = vehicule.ORV;
                    command.Parameters["$Compteur"].Value = vehicule.Compteur;
                    command.ExecuteNonQuery();

                    // Second row for the same vehicle, sharing its id so both tables refer to one
                    // entity.
                    patrimoineCommand.Parameters["$_id"].Value = vehicule.Id;
                    patrimoineCommand.Parameters["$TimeStamp"].Value = vehicule.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    patrimoineCommand.Parameters["$EtatEntite"].Value = 0;
                    patrimoineCommand.Parameters["$Text"].Value = vehicule.Text;
                    patrimoineCommand.Parameters["$Libelle"].Value = vehicule.Libelle;
                    patrimoineCommand.Parameters["$TypePatrimoine"].Value = vehicule.TypePatrimoine;
                    patrimoineCommand.Parameters["$CompleteText"].Value = vehicule.CompleteText;
                    // Without a current affectation there is no parent patrimoine and the value is
                    // null.
                    patrimoineCommand.Parameters["$PatrimoinePereId"].Value = vehicule.AffectationCourante?.PatrimoinePereId;
                    patrimoineCommand.Parameters["$NumeroPatrimoine1"].Value = vehicule.NumeroPatrimoine1;
                    patrimoineCommand.Parameters["$NumeroPatrimoine2"].Value = vehicule.NumeroPatrimoine2;
                    patrimoineCommand.Parameters["$NumeroPatrimoine3"].Value = vehicule.NumeroPatrimoine3;
                    // Quantity defaults to 1 when there is no current affectation or its quantity
                    // is null.
                    patrimoineCommand.Parameters["$Quantite"].Value = vehicule.AffectationCourante?.Quantite ?? decimal.One;
                    patrimoineCommand.Parameters["$CodeAnalytique"].Value = vehicule.CodeAnalytique;
                    patrimoineCommand.Parameters["$Autorise"].Value = vehicule.Autorise;
                    patrimoineCommand.Parameters["$Affiche"].Value = vehicule.Affiche;
                    patrimoineCommand.Parameters["$NaturePatrimoineId"].Value = vehicule.NaturePatrimoineId;
                    // Rows loaded here are never marked as archived.
                    patrimoineCommand.Parameters["$ArchiveMobile"].Value = false;
                    patrimoineCommand.Parameters["$EtatPatrimoineId"].Value = vehicule.EtatPatrimoineId;
                    patrimoineCommand.ExecuteNonQuery();
                }

                transaction.Commit();
            }
        }

        /// <summary>
        /// Inserts attachment metadata. A null or empty list returns before any transaction is
        /// opened, so LoadSynchronisation is not called either.
        /// </summary>
        private void LoadPiecesJointes(SQLiteConnection connection, List<PieceJointe> piecesjointes)
        {
            if (piecesjointes == null || piecesjointes.Count == 0)
            {
                return;
            }

            string sql = "INSERT INTO PiecesJointes (_id,TimeStamp,EtatEntite,MimeType,Fichier,NomDuFichier,Libelle) values ($_id,$TimeStamp,$EtatEntite,$MimeType,$Fichier,$NomDuFichier,$Libelle)";

            // One transaction covers all rows; since individual insert failures are caught below,
            // the commit keeps every row that succeeded.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$MimeType", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$Fichier", DbType.Binary));
                command.Parameters.Add(new SQLiteParameter("$NomDuFichier", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));

                foreach (PieceJointe pieceJointe in piecesjointes)
                {
                    command.Parameters["$_id"].Value = pieceJointe.Id;
                    command.Parameters["$TimeStamp"].Value = pieceJointe.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    command.Parameters["$EtatEntite"].Value = 0;
                    // MimeMapping derives the type from the file name extension and returns
                    // application/octet-stream for unknown extensions. It throws on a null name,
                    // and since this call is outside the try, that aborts and rolls back the whole
                    // batch.
                    string mimeType = MimeMapping.GetMimeMapping(pieceJointe.NomDuFichier);
                    command.Parameters["$MimeType"].Value = mimeType;
                    // The file content is never copied here; only name, type and label are stored.
                    command.Parameters["$Fichier"].Value = null;
                    command.Parameters["$NomDuFichier"].Value = pieceJointe.NomDuFichier;
                    command.Parameters["$Libelle"].Value = pieceJointe.Libelle;

                    // A failing insert, such as a duplicate id, is skipped silently and the loop
                    // continues with the next attachment.
                    try
                    {
                        command.ExecuteNonQuery();
                    }
                    catch (Exception)
                    {
                    }
                }

                transaction.Commit();
            }

            // Runs after the commit and outside the transaction, and only when at least one
            // attachment was passed in.
            LoadSynchronisation(connection, IdentifiantSynchro.PiecesJointes);
        }

        /// <summary>
        /// Inserts each intervention, then its attachment links, all in one transaction. A null
        /// list throws at the foreach.
        /// </summary>
        private void LoadInterventions(SQLiteConnection connection, List<Intervention> interventions)
        {
            string sql = "INSERT INTO Interventions (_id,TimeStamp,EtatEntite,Lieu,Numero,DateDemande,Objet,Description,NatureActiviteId,EtatTravaux,TiersDemandeurId,CoordonneeX,CoordonneeY,PrioriteId,ProjetId,Demandeur,TiersGestionnaireId)values ($_id,$TimeStamp,$EtatEntite,$Lieu,$Numero,$DateDemande,$Objet,$Description,$NatureActiviteId,$EtatTravaux,$TiersDemandeurId,$CoordonneeX,$CoordonneeY,$PrioriteId,$ProjetId,$Demandeur,$TiersGestionnaireId)";
            string sqlPieceJointe = "INSERT INTO InterventionsPieceJointe (InterventionId,PieceJointeId)values ($InterventionId,$PieceJointeId)";

            using (SQLiteTransaction transaction = connection.BeginTransaction())
            using (SQLiteCommand command = new SQLiteCommand(sql, connection))
            using (SQLiteCommand pieceJointeCommand = new SQLiteCommand(sqlPieceJointe, connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Lieu", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$Numero", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$DateDemande", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$Objet", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$Description", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$NatureActiviteId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$EtatTravaux", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$TiersDemandeurId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$CoordonneeX", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$CoordonneeY", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$PrioriteId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$ProjetId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Demandeur", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$TiersGestionnaireId", DbType.Int32));
                pieceJointeCommand.Parameters.Add(new SQLiteParameter("$InterventionId", DbType.Int32));
                pieceJointeCommand.Parameters.Add(new SQLiteParameter("$PieceJointeId", DbType.Int32));

                foreach (Intervention intervention in interventions)
                {
                    command.Parameters["$_id"].Value = intervention.Id;
                    command.Parameters["$TimeStamp"].Value = intervention.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    command.Parameters["$EtatEntite"].Value = 0;
                    command.Parameters["$Lieu"].Value = intervention.Lieu;
                    command.Parameters["$Numero"].Value = intervention.Numero;
                    // Request date uses the same text format as TimeStamp.
                    command.Parameters["$DateDemande"].Value = intervention.DateDeLaDemande.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    command.Parameters["$Objet"].Value = intervention.Objet;
                    command.Parameters["$Description"].Value = intervention.Description;
                    command.Parameters["$NatureActiviteId"].Value = intervention.NatureActiviteId;
                    command.Parameters["$EtatTravaux"].Value = intervention.EtatTravaux;
                    command.Parameters["$TiersDemandeurId"].Value = intervention.TiersDemandeurId;
                    command.Parameters["$CoordonneeX"].Value = intervention.CoordonneeX;
                    command.Parameters["$CoordonneeY"].Value = intervention.CoordonneeY;
                    command.Parameters["$PrioriteId"].Value = intervention.PrioriteId;
                    command.Parameters["$ProjetId"].Value = intervention.ProjetId;
                    command.Parameters["$Demandeur"].Value = intervention.Demandeur;
                    command.Parameters["$TiersGestionnaireId"].Value = intervention.TiersGestionnaireId;

                    // When Context is not Oracle, or is Oracle12, an insert failure propagates and
                    // rolls back the batch; for other Oracle contexts the failure is swallowed and
                    // the loop goes on to the next intervention.
                    if (!Context.IsOracle() || Context.IsOracle12())
                    {
                        command.ExecuteNonQuery();
                    }
                    else
                    {
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        catch (Exception)
                        {
                        }
                    }

                    // Same condition as above, negated, reused for the link inserts so both kinds
                    // of row follow one error rule.
                    bool ignorerErreurs = Context.IsOracle() && !Context.IsOracle12();

                    // When this intervention's own list is null, collects attachments from every
                    // entry in the list with the same Id, treating null lists as empty. For
                    // example, two entries with Id 7, the first with a null list and the second
                    // with attachments A and B, give the first entry links to A and B; if every
                    // matching list is null, no links are written.
                    IEnumerable<PieceJointe> piecesJointes = intervention.PiecesJointes
                        ?? interventions
                            .Where(x => x.Id == intervention.Id)
                            .SelectMany(x => x.PiecesJointes ?? Enumerable.Empty<PieceJointe>())
                            .ToList();

                    // Link rows carry only the two ids; nothing here checks that the attachment
                    // rows exist.
                    foreach (PieceJointe pieceJointe in piecesJointes)
                    {
                        pieceJointeCommand.Parameters["$InterventionId"].Value = intervention.Id;
                        pieceJointeCommand.Parameters["$PieceJointeId"].Value = pieceJointe.Id;

                        // Outside the swallowing case a failed link insert throws, leaving the
                        // transaction uncommitted so it is rolled back.
                        if (!ignorerErreurs)
                        {
                            pieceJointeCommand.ExecuteNonQuery();
                        }
                        else
                        {
                            try
                            {
                                pieceJointeCommand.ExecuteNonQuery();
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }

                // Reached only if no unswallowed exception occurred; interventions and their links
                // are committed together.
                transaction.Commit();
            }
        }
    }
}
