/*
 * Bulk-inserts work orders with their attachment links, agent hours, vehicle hours and
 * miscellaneous supplies into a SQLite database, one table per method. Every method follows the
 * same pattern: open a transaction, build one parameterized INSERT whose parameters are declared
 * once, overwrite the parameter values for each item and execute, then commit after the last item.
 * Dates are written as fixed-format text, and EtatEntite is forced to Normal on every row whatever
 * the source object holds. The hours and supplies loaders call LoadSynchronisation with their own
 * IdentifiantSynchro value after committing; the work-order loader does not.
 */
using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using log4net;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using System.Web;

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService
    {
        #region chargement de la base



        /// <summary>
        /// Writes each work order as one BonsDeTravaux row and then, in the same transaction, one
        /// BonsDeTravauxPieceJointe row per attached document. Two commands share the connection:
        /// cmd for the order itself and cmdPJ for the link rows. How link inserts react to an
        /// exception depends on the Context check inside the loop.
        /// </summary>
        private void LoadBonsDeTravaux(SQLiteConnection connection, List<BonDeTravaux> bonsTravaux)
        {
            // Fifteen columns, each bound to the parameter of the same name; a column added here
            // needs a matching parameter declaration below and a value assignment in the loop, or
            // the insert fails on the unbound name.
            const string sql = @"INSERT INTO BonsDeTravaux (_id,TimeStamp,EtatEntite,Numero,InterventionId,ServiceExecutantId,TypeActiviteId,DescriptionDesTravaux,DateProgrammeeDebut,DateProgrammeeFin,Observations,EtatTravaux,MaitreDOeuvreId,PrioriteId,QteUniteTravaux)values ($_id,$TimeStamp,$EtatEntite,$Numero,$InterventionId,$ServiceExecutantId,$TypeActiviteId,$DescriptionDesTravaux,$DateProgrammeeDebut,$DateProgrammeeFin,$Observations,$EtatTravaux,$MaitreDOeuvreId,$PrioriteId,$QteUniteTravaux)";
            // Link table holding one row per (work order, attachment) pair; it receives the
            // attachment Id only, not the attachment content.
            const string sqlPJ = @"INSERT INTO BonsDeTravauxPieceJointe (BonDeTravauxId,PieceJointeId)values ($BonDeTravauxId,$PieceJointeId)";
            // Everything inserted below becomes visible together at Commit; if an insert throws
            // outside the guarded link inserts, Commit is never reached and disposing the
            // uncommitted transaction rolls it back.
            using (SQLiteTransaction tx = connection.BeginTransaction())
            {
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    using (SQLiteCommand cmdPJ = new SQLiteCommand(sqlPJ, connection))
                    {

                        // Parameters are created once with their DbType and reused; the loop only
                        // replaces their Value, so every parameter must be assigned on every
                        // iteration or it would keep the previous order's value.
                        cmd.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                        cmd.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                        cmd.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                        cmd.Parameters.Add(new SQLiteParameter("$Numero", DbType.String));
                        cmd.Parameters.Add(new SQLiteParameter("$InterventionId", DbType.Int32));
                        cmd.Parameters.Add(new SQLiteParameter("$ServiceExecutantId", DbType.Int32));
                        cmd.Parameters.Add(new SQLiteParameter("$TypeActiviteId", DbType.Int32));
                        cmd.Parameters.Add(new SQLiteParameter("$DescriptionDesTravaux", DbType.String));
                        cmd.Parameters.Add(new SQLiteParameter("$DateProgrammeeDebut", DbType.String));
                        cmd.Parameters.Add(new SQLiteParameter("$DateProgrammeeFin", DbType.String));
                        cmd.Parameters.Add(new SQLiteParameter("$Observations", DbType.String));
                        cmd.Parameters.Add(new SQLiteParameter("$EtatTravaux", DbType.Int32));
                        cmd.Parameters.Add(new SQLiteParameter("$MaitreDOeuvreId", DbType.Int32));
                        cmd.Parameters.Add(new SQLiteParameter("$PrioriteId", DbType.Int32));
                        cmd.Parameters.Add(new SQLiteParameter("$QteUniteTravaux", DbType.String));

                        cmdPJ.Parameters.Add(new SQLiteParameter("$BonDeTravauxId", DbType.Int32));
                        cmdPJ.Parameters.Add(new SQLiteParameter("$PieceJointeId", DbType.Int32));

                        // Orders are processed in list order; an empty list still opens and
                        // commits an empty transaction.
                        foreach (BonDeTravaux bonTravaux in bonsTravaux)
                        {
                            cmd.Parameters["$_id"].Value = bonTravaux.Id;
                            // The fixed "yyyy-MM-ddTHH:mm:ss.fff" pattern has no time-zone part
                            // and always keeps three millisecond digits, so 14:05:09 plus 250 ms
                            // is written as 14:05:09.250, and equal-width strings compare in
                            // chronological order.
                            cmd.Parameters["$TimeStamp"].Value = bonTravaux.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                            // The stored state does not come from the object: each loaded row
                            // starts as Normal.
                            cmd.Parameters["$EtatEntite"].Value = (Int32)EtatEntite.Normal;
                            cmd.Parameters["$Numero"].Value = bonTravaux.Numero;
                            cmd.Parameters["$InterventionId"].Value = bonTravaux.InterventionId;
                            cmd.Parameters["$ServiceExecutantId"].Value = bonTravaux.ServiceExecutantId;
                            cmd.Parameters["$TypeActiviteId"].Value = bonTravaux.TypeActiviteId;
                            cmd.Parameters["$DescriptionDesTravaux"].Value = bonTravaux.DescriptionDesTravaux;
                            // Both scheduled dates are optional; when HasValue is false a null
                            // string is passed instead of a formatted date, so no default DateTime
                            // ever ends up in the column.
                            cmd.Parameters["$DateProgrammeeDebut"].Value = bonTravaux.DateProgrammee.HasValue ? bonTravaux.DateProgrammee.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : (String)null;
                            cmd.Parameters["$DateProgrammeeFin"].Value = bonTravaux.DateProgrammeeFin.HasValue ? bonTravaux.DateProgrammeeFin.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : (String)null;
                            cmd.Parameters["$Observations"].Value = bonTravaux.Observations;
                            cmd.Parameters["$EtatTravaux"].Value = bonTravaux.EtatTravaux;
                            cmd.Parameters["$MaitreDOeuvreId"].Value = bonTravaux.MaitreDOeuvreId;
                            cmd.Parameters["$PrioriteId"].Value = bonTravaux.PrioriteId;
                            cmd.Parameters["$QteUniteTravaux"].Value = bonTravaux.QteUniteTravaux;
                            // The order row is inserted before its links so each link row refers
                            // to an order already written in this transaction.
                            cmd.ExecuteNonQuery();
                            // First branch: link inserts run unguarded, so any failure propagates
                            // and the whole load is rolled back. Else branch: the same inserts are
                            // each wrapped in a try/catch.
                            if (!Context.IsOracle() || Context.IsOracle12())
                            {
                                // Normal case: the order carries its own attachment list, and one
                                // link row is written per entry.
                                if (bonTravaux.PiecesJointes != null)
                                {
                                    foreach (PieceJointe pj in bonTravaux.PiecesJointes)
                                    {
                                        cmdPJ.Parameters["$BonDeTravauxId"].Value = bonTravaux.Id;
                                        cmdPJ.Parameters["$PieceJointeId"].Value = pj.Id;
                                        cmdPJ.ExecuteNonQuery();
                                    }
                                }
                                else
                                {
                                    // When this order has no attachment list, attachments are
                                    // collected from every item in the list with the same Id, with
                                    // null lists treated as empty. For example, if two entries
                                    // share Id 7, the first with a null list and the second
                                    // holding attachments 3 and 4, processing the first entry
                                    // writes the links 7-3 and 7-4.
                                    IEnumerable<PieceJointe> pieces = bonsTravaux.Where(x => x.Id == bonTravaux.Id).SelectMany(x => x.PiecesJointes ?? Enumerable.Empty<PieceJointe>());
                                    // ToList materialises the query before the inserts start, so
                                    // the lookup across the list runs once per order rather than
                                    // lazily during the loop.
                                    foreach (PieceJointe pj in pieces.ToList())
                                    {
                                        cmdPJ.Parameters["$BonDeTravauxId"].Value = bonTravaux.Id;
                                        cmdPJ.Parameters["$PieceJointeId"].Value = pj.Id;
                                        cmdPJ.ExecuteNonQuery();
                                    }
                                }
                            }
                            else
                            {
                                if (bonTravaux.PiecesJointes != null)
                                {
                                    foreach (PieceJointe pj in bonTravaux.PiecesJointes)
                                    {
                                        cmdPJ.Parameters["$BonDeTravauxId"].Value = bonTravaux.Id;
                                        cmdPJ.Parameters["$PieceJointeId"].Value = pj.Id;
                                        // A failed link insert is caught and the loop moves on to
                                        // the next attachment, so one rejected pair neither stops
                                        // the remaining links nor aborts the transaction.
                                        try
                                        {
                                            cmdPJ.ExecuteNonQuery();
                                        }
                                        catch (Exception ex)
                                        {
                                            //pour résoudre l'exception levée pour les doublons avec la version Compact
                                            continue;
                                        }
                                    }
                                }
                                else
                                {
                                    // Same lookup by matching Id as in the first branch, used when
                                    // this order's own attachment list is null.
                                    IEnumerable<PieceJointe> pieces = bonsTravaux.Where(x => x.Id == bonTravaux.Id).SelectMany(x => x.PiecesJointes ?? Enumerable.Empty<PieceJointe>());
                                    foreach (PieceJointe pj in pieces.ToList())
                                    {
                                        cmdPJ.Parameters["$BonDeTravauxId"].Value = bonTravaux.Id;
                                        cmdPJ.Parameters["$PieceJointeId"].Value = pj.Id;
                                        // As above, each link insert is guarded so that a rejected
                                        // pair is skipped and the load continues with the next
                                        // attachment.
                                        try
                                        {
                                            cmdPJ.ExecuteNonQuery();
                                        }
                                        catch (Exception ex)
                                        {
                                            //pour résoudre l'exception levée pour les doublons avec la version Compact
                                            continue;
                                        }
                                    }
                                }
                            }
                        }
                        // Single commit for all orders and all their links; nothing is committed
                        // per order.
                        tx.Commit();
                    }
                }
            }

        }

        /// <summary>
        /// Inserts agent hour entries into HeuresAgent in one transaction, then calls
        /// LoadSynchronisation for IdentifiantSynchro.HeuresAgent. Each entry can point to a work
        /// order, a repair order or a task through three separate id columns, which are copied as
        /// they are.
        /// </summary>
        private void LoadHeuresAgent(SQLiteConnection connection, IEnumerable<HeureAgent> heuresAgent)
        {
            // Twenty columns, each bound to the parameter of the same name; the Libelle column is
            // fed from the LibelleTravaux property, not from a property called Libelle.
            const string sql = @"INSERT INTO HeuresAgent (_id,TimeStamp,EtatEntite,AgentId,ServiceId,HeureSupplementaireId,DateRealisation,NbHeures,TauxHoraire,TauxHeuresSupplementaires,Facturable,BonDeTravauxId,OrdreDeReparationId,TacheId,Libelle,TypeActiviteId,TypeHeureId,TypeFraisId,NbFrais,TauxFrais)values ($_id,$TimeStamp,$EtatEntite,$AgentId,$ServiceId,$HeureSupplementaireId,$DateRealisation,$NbHeures,$TauxHoraire,$TauxHeuresSupplementaires,$Facturable,$BonDeTravauxId,$OrdreDeReparationId,$TacheId,$Libelle,$TypeActiviteId,$TypeHeureId,$TypeFraisId,$NbFrais,$TauxFrais)";
            // All hour rows commit together; an exception from any insert skips Commit and the
            // disposed transaction is rolled back, so none of the rows are kept.
            using (SQLiteTransaction tx = connection.BeginTransaction())
            {
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    // Declared once and reused for every entry; only the Values change inside the
                    // loop.
                    cmd.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$AgentId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$ServiceId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$HeureSupplementaireId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$DateRealisation", DbType.String));
                    // Hours, rates, the Facturable flag and the expense figures are bound as
                    // Decimal, so fractional amounts such as 1.5 hours are passed without
                    // rounding.
                    cmd.Parameters.Add(new SQLiteParameter("$NbHeures", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$TauxHoraire", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$TauxHeuresSupplementaires", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$Facturable", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$BonDeTravauxId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$OrdreDeReparationId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$TacheId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("$TypeActiviteId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$TypeHeureId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$TypeFraisId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$NbFrais", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$TauxFrais", DbType.Decimal));

                    // One INSERT per entry, in the enumeration order of the sequence; a null
                    // sequence throws before Commit is reached.
                    foreach (HeureAgent heureAgent in heuresAgent)
                    {
                        cmd.Parameters["$_id"].Value = heureAgent.Id;
                        // Same fixed text pattern as the work orders: three millisecond digits and
                        // no time-zone suffix.
                        cmd.Parameters["$TimeStamp"].Value = heureAgent.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        cmd.Parameters["$EtatEntite"].Value = (Int32)EtatEntite.Normal;
                        cmd.Parameters["$AgentId"].Value = heureAgent.AgentId;
                        cmd.Parameters["$ServiceId"].Value = heureAgent.ServiceId;
                        cmd.Parameters["$HeureSupplementaireId"].Value = heureAgent.HeureSupplementaireId;
                        // DateRealisation is formatted without a null check, so the row always
                        // gets a full date string.
                        cmd.Parameters["$DateRealisation"].Value = heureAgent.DateRealisation.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        cmd.Parameters["$NbHeures"].Value = heureAgent.NbHeures;
                        cmd.Parameters["$TauxHoraire"].Value = heureAgent.TauxHoraire;
                        cmd.Parameters["$TauxHeuresSupplementaires"].Value = heureAgent.TauxHeuresSupplementaires;
                        cmd.Parameters["$Facturable"].Value = heureAgent.Facturable;
                        cmd.Parameters["$BonDeTravauxId"].Value = heureAgent.BonDeTravauxId;
                        cmd.Parameters["$OrdreDeReparationId"].Value = heureAgent.OrdreDeReparationId;
                        cmd.Parameters["$TacheId"].Value = heureAgent.TacheId;
                        // The value for the Libelle column comes from LibelleTravaux.
                        cmd.Parameters["$Libelle"].Value = heureAgent.LibelleTravaux;
                        cmd.Parameters["$TypeActiviteId"].Value = heureAgent.TypeActiviteId;
                        cmd.Parameters["$TypeHeureId"].Value = heureAgent.TypeHeureId;
                        cmd.Parameters["$TypeFraisId"].Value = heureAgent.TypeFraisId;
                        cmd.Parameters["$NbFrais"].Value = heureAgent.NbFrais;
                        cmd.Parameters["$TauxFrais"].Value = heureAgent.TauxFrais;

                        cmd.ExecuteNonQuery();

                    }
                    // One commit for the whole batch of agent hours.
                    tx.Commit();
                }
            }
            // Runs only after the commit succeeds and outside the transaction; if any insert
            // throws, this call is skipped.
            LoadSynchronisation(connection, IdentifiantSynchro.HeuresAgent);

        }

        /// <summary>
        /// Inserts vehicle usage entries into HeuresVehicule in one transaction, then calls
        /// LoadSynchronisation for IdentifiantSynchro.HeuresVehicule. Rows store the counts (hours,
        /// km, extra km) next to the unit costs and the cost type, taken from each source object.
        /// </summary>
        private void LoadHeuresVehicule(SQLiteConnection connection, IEnumerable<HeureVehicule> heuresVehicules)
        {
            // Eighteen columns bound by matching parameter names; NbForfaits is part of the INSERT
            // but is not read from the source object.
            const string sql = @"INSERT INTO HeuresVehicule (_id,TimeStamp,EtatEntite,VehiculeId,DateRealisation,NbHeures,NbKm,NbKmSupplementaires,NbForfaits,CoutHoraire,CoutKmNormal,CoutKmSupplementaire,CoutForfaitaire,TypeCoutUtilisationVehicule,Facturable,BonDeTravauxId,OrdreDeReparationId,TacheId)values ($_id,$TimeStamp,$EtatEntite,$VehiculeId,$DateRealisation,$NbHeures,$NbKm,$NbKmSupplementaires,$NbForfaits,$CoutHoraire,$CoutKmNormal,$CoutKmSupplementaire,$CoutForfaitaire,$TypeCoutUtilisationVehicule,$Facturable,$BonDeTravauxId,$OrdreDeReparationId,$TacheId)";
            using (SQLiteTransaction tx = connection.BeginTransaction())
            {
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    // Declared once; kilometre counts and the cost type are bound as Int32 while
                    // hours and costs are Decimal.
                    cmd.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$VehiculeId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$DateRealisation", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("$NbHeures", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$NbKm", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$NbKmSupplementaires", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$NbForfaits", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$CoutHoraire", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$CoutKmNormal", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$CoutKmSupplementaire", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$CoutForfaitaire", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$TypeCoutUtilisationVehicule", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$Facturable", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$BonDeTravauxId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$OrdreDeReparationId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$TacheId", DbType.Int32));

                    // One INSERT per entry in enumeration order; the whole batch shares the
                    // transaction opened above.
                    foreach (HeureVehicule heureVehicule in heuresVehicules)
                    {
                        cmd.Parameters["$_id"].Value = heureVehicule.Id;
                        cmd.Parameters["$TimeStamp"].Value = heureVehicule.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        cmd.Parameters["$EtatEntite"].Value = (Int32)EtatEntite.Normal;
                        cmd.Parameters["$VehiculeId"].Value = heureVehicule.VehiculeId;
                        // DateRealisation uses the same fixed pattern with milliseconds as the
                        // timestamps.
                        cmd.Parameters["$DateRealisation"].Value = heureVehicule.DateRealisation.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        cmd.Parameters["$NbHeures"].Value = heureVehicule.NbHeures;
                        cmd.Parameters["$NbKm"].Value = heureVehicule.NbKm;
                        cmd.Parameters["$NbKmSupplementaires"].Value = heureVehicule.NbKmSupplementaires;
                        // NbForfaits is always written as 0 for every vehicle entry, whatever the
                        // source object contains.
                        cmd.Parameters["$NbForfaits"].Value = 0;
                        cmd.Parameters["$CoutHoraire"].Value = heureVehicule.CoutHoraire;
                        cmd.Parameters["$CoutKmNormal"].Value = heureVehicule.CoutKmNormal;
                        cmd.Parameters["$CoutKmSupplementaire"].Value = heureVehicule.CoutKmSupplementaire;
                        cmd.Parameters["$CoutForfaitaire"].Value = heureVehicule.CoutForfaitaire;
                        cmd.Parameters["$TypeCoutUtilisationVehicule"].Value = heureVehicule.TypeCoutUtilisationVehicule;
                        cmd.Parameters["$Facturable"].Value = heureVehicule.Facturable;
                        cmd.Parameters["$BonDeTravauxId"].Value = heureVehicule.BonDeTravauxId;
                        cmd.Parameters["$OrdreDeReparationId"].Value = heureVehicule.OrdreDeReparationId;
                        cmd.Parameters["$TacheId"].Value = heureVehicule.TacheId;

                        cmd.ExecuteNonQuery();

                    }
                    // One commit for all vehicle rows.
                    tx.Commit();
                }
            }
            // Reached only when every insert succeeded and the batch has been committed.
            LoadSynchronisation(connection, IdentifiantSynchro.HeuresVehicule);

        }

        /// <summary>
        /// Inserts miscellaneous supply lines into DiversFournitures in one transaction, then calls
        /// LoadSynchronisation for IdentifiantSynchro.DiversFourniture. Each line carries its
        /// quantity, pre-tax unit amount and VAT rate as given, plus optional links to a work
        /// order, repair order, task or article.
        /// </summary>
        private void LoadDiversFournitures(SQLiteConnection connection, IEnumerable<DiversFourniture> diversFournitures)
        {
            // Thirteen columns, each matched to a parameter of the same name declared just below.
            const string sql = @"INSERT INTO DiversFournitures (_id,TimeStamp,EtatEntite,Libelle,DateFourniture,Quantite,MontantUnitaireHT,TauxDeTVA,Facturable,BonDeTravauxId,OrdreDeReparationId,TacheId,ArticleId)values ($_id,$TimeStamp,$EtatEntite,$Libelle,$DateFourniture,$Quantite,$MontantUnitaireHT,$TauxDeTVA,$Facturable,$BonDeTravauxId,$OrdreDeReparationId,$TacheId,$ArticleId)";
            using (SQLiteTransaction tx = connection.BeginTransaction())
            {
                using (SQLiteCommand cmd = new SQLiteCommand(sql, connection))
                {
                    // Quantity, pre-tax unit amount and VAT rate are bound as Decimal; Facturable
                    // and the link ids are bound as Int32.
                    cmd.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("$DateFourniture", DbType.String));
                    cmd.Parameters.Add(new SQLiteParameter("$Quantite", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$MontantUnitaireHT", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$TauxDeTVA", DbType.Decimal));
                    cmd.Parameters.Add(new SQLiteParameter("$Facturable", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$BonDeTravauxId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$OrdreDeReparationId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$TacheId", DbType.Int32));
                    cmd.Parameters.Add(new SQLiteParameter("$ArticleId", DbType.Int32));

                    // Each supply line is inserted in enumeration order with all thirteen
                    // parameter values overwritten, so no value carries over from the previous
                    // line.
                    foreach (DiversFourniture diversFourniture in diversFournitures)
                    {
                        cmd.Parameters["$_id"].Value = diversFourniture.Id;
                        cmd.Parameters["$TimeStamp"].Value = diversFourniture.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        cmd.Parameters["$EtatEntite"].Value = (Int32)EtatEntite.Normal;
                        cmd.Parameters["$Libelle"].Value = diversFourniture.Libelle;
                        // DateFourniture is formatted unconditionally with the same fixed pattern
                        // as the timestamps.
                        cmd.Parameters["$DateFourniture"].Value = diversFourniture.DateFourniture.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        cmd.Parameters["$Quantite"].Value = diversFourniture.Quantite;
                        cmd.Parameters["$MontantUnitaireHT"].Value = diversFourniture.MontantUnitaireHT;
                        cmd.Parameters["$TauxDeTVA"].Value = diversFourniture.TauxDeTVA;
                        cmd.Parameters["$Facturable"].Value = diversFourniture.Facturable;
                        cmd.Parameters["$BonDeTravauxId"].Value = diversFourniture.BonDeTravauxId;
                        cmd.Parameters["$OrdreDeReparationId"].Value = diversFourniture.OrdreDeReparationId;
                        cmd.Parameters["$TacheId"].Value = diversFourniture.TacheId;
                        cmd.Parameters["$ArticleId"].Value = diversFourniture.ArticleId;

                        cmd.ExecuteNonQuery();

                    }
                    // One commit for all supply lines; a failure on any insert leaves none of them
                    // stored.
                    tx.Commit();
                }
            }
            // Runs only after a successful commit and outside the transaction, so it is never
            // reached when an insert throws.
            LoadSynchronisation(connection, IdentifiantSynchro.DiversFourniture);

        }
        #endregion chargement de la base
    }
}
