/*
 * Copies repair tasks and repair orders into local SQLite tables, along with the rows that link
 * each one to its attachments, and provides thin private readers that forward to patrimony,
 * equipment, characteristic and address services. Each loader opens one transaction per list. It
 * builds two parameterized INSERT commands once and then, for each entity, writes the main row
 * before its attachment links. How link inserts react to errors depends on Context: outside
 * Oracle, or on Oracle 12, any failure stops the load; on other Oracle setups, failed link inserts
 * are skipped one by one. Several readers take the output of another reader as input, so their
 * call order matters.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Data.SQLite;
using System.Data;
using Dalrozo.Data;
using Dalrozo.Data.DTOs;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Mappings.References;
using Dalrozo.Data.DTOs.References;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.DTOs.Patrimoine;

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService : Service, IDalrozoDbService
    {
        /// <summary>
        /// Writes every Tache in the list as a Taches row, then its TachesPieceJointe links, all
        /// committed together at the end. An empty list still opens and commits a transaction that
        /// writes nothing.
        /// </summary>
        private void LoadTaches(SQLiteConnection connection, List<Tache> taches)
        {
            // The $-prefixed names are SQLite named parameters. Each one is bound once below and
            // given a new value for every task, so the SQL text is never rebuilt.
            var sqlTache = @"INSERT INTO Taches (_id,TimeStamp,EtatEntite,TypeTache,Numero,ServiceExecutantId,NatureActiviteId,TypeActiviteId,NatureActivite,Objet,Observations,Date,EtatTravaux)values ($_id,$TimeStamp,$EtatEntite,$TypeTache,$Numero,$ServiceExecutantId,$NatureActiviteId,$TypeActiviteId,$NatureActivite,$Objet,$Observations,$Date,$EtatTravaux)";
            // One link row pairs a task id with an attachment id. There is one row per attachment,
            // so a task with three attachments produces three rows.
            var sqlTachePiecesJointes = @"INSERT INTO TachesPieceJointe (TacheId,PieceJointeId)values ($TacheId,$PieceJointeId)";

            // The transaction wraps all inserts of this call. If an exception escapes before
            // Commit, disposing the transaction leaves none of these rows committed.
            using (var transaction = connection.BeginTransaction())
            {
                // The two commands are created once and reused for every task, which avoids
                // building the SQL again for each row.
                using (var commandTache = new SQLiteCommand(sqlTache, connection))
                using (var commandTachePieceJointe = new SQLiteCommand(sqlTachePiecesJointes, connection))
                {
                    // The parameters are declared here with types only. Their values are set
                    // inside the loop, and each value overwrites the one from the previous task.
                    commandTache.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    commandTache.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                    commandTache.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                    commandTache.Parameters.Add(new SQLiteParameter("$TypeTache", DbType.Int32));
                    commandTache.Parameters.Add(new SQLiteParameter("$Numero", DbType.String));
                    commandTache.Parameters.Add(new SQLiteParameter("$ServiceExecutantId", DbType.Int32));
                    commandTache.Parameters.Add(new SQLiteParameter("$NatureActiviteId", DbType.Int32));
                    commandTache.Parameters.Add(new SQLiteParameter("$TypeActiviteId", DbType.Int32));
                    commandTache.Parameters.Add(new SQLiteParameter("$NatureActivite", DbType.Int32));
                    commandTache.Parameters.Add(new SQLiteParameter("$Objet", DbType.String));
                    commandTache.Parameters.Add(new SQLiteParameter("$Observations", DbType.String));
                    commandTache.Parameters.Add(new SQLiteParameter("$Date", DbType.String));
                    commandTache.Parameters.Add(new SQLiteParameter("$EtatTravaux", DbType.Int32));

                    commandTachePieceJointe.Parameters.Add(new SQLiteParameter("$TacheId", DbType.Int32));
                    commandTachePieceJointe.Parameters.Add(new SQLiteParameter("$PieceJointeId", DbType.Int32));

                    // Order per task: the main row first, then its links. The links reference the
                    // id just written.
                    foreach (var tache in taches)
                    {
                        // The source Id is stored as _id unchanged, so the link rows below can use
                        // the same value as the task key.
                        commandTache.Parameters["$_id"].Value = tache.Id;
                        // The format gives a fixed 23-character text with milliseconds and no time
                        // zone. Values of this width compare correctly as plain text.
                        commandTache.Parameters["$TimeStamp"].Value = tache.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        // Every loaded row is marked Actif, whatever state the source object
                        // holds.
                        commandTache.Parameters["$EtatEntite"].Value = (int)EtatEntite.Actif;
                        commandTache.Parameters["$TypeTache"].Value = (int)tache.TypeTache;
                        commandTache.Parameters["$Numero"].Value = tache.Numero;
                        commandTache.Parameters["$ServiceExecutantId"].Value = tache.ServiceExecutantId;
                        commandTache.Parameters["$NatureActiviteId"].Value = tache.NatureActiviteId;
                        commandTache.Parameters["$TypeActiviteId"].Value = tache.TypeActiviteId;
                        commandTache.Parameters["$NatureActivite"].Value = tache.NatureActiviteId;
                        commandTache.Parameters["$Objet"].Value = tache.Objet;
                        commandTache.Parameters["$Observations"].Value = tache.Observations;
                        commandTache.Parameters["$Date"].Value = tache.Date.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        commandTache.Parameters["$EtatTravaux"].Value = tache.EtatTravaux;

                        // The task row is inserted on its own before its links. A failure here is
                        // not caught on any branch, so it ends the whole load.
                        commandTache.ExecuteNonQuery();

                        // Chooses how link inserts are handled. Non-Oracle contexts and Oracle 12
                        // let any link failure propagate; other Oracle contexts catch and skip
                        // each failing link.
                        if (!Context.IsOracle() || Context.IsOracle12())
                        {
                            // If the task has its own attachment list, that list is used directly.
                            if (tache.PiecesJointes != null)
                            {
                                foreach (var pieceJointe in tache.PiecesJointes)
                                {
                                    
                                    commandTachePieceJointe.Parameters["$TacheId"].Value = tache.Id;
                                    commandTachePieceJointe.Parameters["$PieceJointeId"].Value = pieceJointe.Id;
                                    commandTachePieceJointe.ExecuteNonQuery();
                                    
                                }
                            }
                            else
                            {
                                // When this entry's attachment list is null, attachments are
                                // collected from other entries in the same list that share its Id.
                                // For example, if entries A and B both have Id 7, A has null
                                // attachments and B holds attachments 12 and 15, then processing A
                                // inserts links (7,12) and (7,15). ToList runs the query in full
                                // before any insert.
                                foreach (var pieceJointe in taches.Where(x => x.Id == tache.Id && x.PiecesJointes != null).SelectMany(x => x.PiecesJointes).ToList())
                                {
                                    commandTachePieceJointe.Parameters["$TacheId"].Value = tache.Id;
                                    commandTachePieceJointe.Parameters["$PieceJointeId"].Value = pieceJointe.Id;
                                    commandTachePieceJointe.ExecuteNonQuery();   
                                }
                            }
                        }
                        else
                        {
                            // Same two sources of attachments as above. The difference is that
                            // each link insert is wrapped in its own try block.
                            if (tache.PiecesJointes != null)
                            {
                                foreach (var pieceJointe in tache.PiecesJointes)
                                {

                                    commandTachePieceJointe.Parameters["$TacheId"].Value = tache.Id;
                                    commandTachePieceJointe.Parameters["$PieceJointeId"].Value = pieceJointe.Id;
                                    // A failing link insert is ignored, and the loop moves on to
                                    // the next attachment. The task row and the links already
                                    // inserted stay in the transaction and are committed.
                                    try
                                    {
                                        commandTachePieceJointe.ExecuteNonQuery();
                                    }
                                    catch (Exception)
                                    {
                                        //pieces jointes deja associées à une autre intervention
                                    }

                                }
                            }
                            else
                            {
                                // Attachments from entries sharing this Id, with each insert
                                // allowed to fail on its own.
                                foreach (var pieceJointe in taches.Where(x => x.Id == tache.Id && x.PiecesJointes != null).SelectMany(x => x.PiecesJointes).ToList())
                                {
                                    commandTachePieceJointe.Parameters["$TacheId"].Value = tache.Id;
                                    commandTachePieceJointe.Parameters["$PieceJointeId"].Value = pieceJointe.Id;
                                    try
                                    {
                                        commandTachePieceJointe.ExecuteNonQuery();
                                    }
                                    catch (Exception)
                                    {
                                        //pieces jointes deja associées à une autre intervention
                                    }
                                }
                            }

                        }


                    }

                }

                // Commit happens only after every task and link has been processed. It is skipped
                // if any uncaught exception occurred earlier.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Writes every OrdreDeReparation as an OrdresDeReparation row plus its
        /// OrdresDeReparationPieceJointe links, in one transaction. The structure and the
        /// Context-based error handling match the task loader.
        /// </summary>
        private void LoadOrdresDeReparation(SQLiteConnection connection, List<OrdreDeReparation> ordresDeReparation)
        {
            // Seventeen columns, each bound to a same-named parameter declared below.
            var sqlOrdresDeReparation = @"INSERT INTO OrdresDeReparation (_id,TimeStamp,EtatEntite,Numero,TiersExecutantId,Objet,Description,DateProgrammeeDebut,DateProgrammeeFin,ServiceExecutantId,EtatTravaux,Compteur,NatureActiviteId,VehiculeId,DateOR,MaitreDOeuvreId,PrioriteId)values ($_id,$TimeStamp,$EtatEntite,$Numero,$TiersExecutantId,$Objet,$Description,$DateProgrammeeDebut,$DateProgrammeeFin,$ServiceExecutantId,$EtatTravaux,$Compteur,$NatureActiviteId,$VehiculeId,$DateOR,$MaitreDOeuvreId,$PrioriteId)";
            // One row per pair of repair order and attachment, keyed by the order's Id.
            var sqlOrdresDeReparationPiecesJointes = @"INSERT INTO OrdresDeReparationPieceJointe (OrdreDeReparationId,PieceJointeId)values ($OrdreDeReparationId,$PieceJointeId)";

            using (var transaction = connection.BeginTransaction())
            {
                using (var commandOrdreDeReparation = new SQLiteCommand(sqlOrdresDeReparation, connection))
                using (var commandOrdreDeReparationPieceJointe = new SQLiteCommand(sqlOrdresDeReparationPiecesJointes, connection))
                {
                    // The parameters are typed once. Date columns are typed as String because
                    // dates are stored as formatted text.
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$Numero", DbType.String));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$TiersExecutantId", DbType.Int32));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$Objet", DbType.String));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$Description", DbType.String));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$DateProgrammeeDebut", DbType.String));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$DateProgrammeeFin", DbType.String));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$ServiceExecutantId", DbType.Int32));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$EtatTravaux", DbType.Int32));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$Compteur", DbType.Int32));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$NatureActiviteId", DbType.Int32));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$VehiculeId", DbType.Int32));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$DateOR", DbType.String));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$MaitreDOeuvreId", DbType.Int32));
                    commandOrdreDeReparation.Parameters.Add(new SQLiteParameter("$PrioriteId", DbType.Int32));

                    commandOrdreDeReparationPieceJointe.Parameters.Add(new SQLiteParameter("$OrdreDeReparationId", DbType.Int32));
                    commandOrdreDeReparationPieceJointe.Parameters.Add(new SQLiteParameter("$PieceJointeId", DbType.Int32));

                    // Per order: the main row, then its attachment links.
                    foreach (var ordreDeReparation in ordresDeReparation)
                    {
                        commandOrdreDeReparation.Parameters["$_id"].Value = ordreDeReparation.Id;
                        commandOrdreDeReparation.Parameters["$TimeStamp"].Value = ordreDeReparation.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        // Every order is stored as Actif, regardless of its source state.
                        commandOrdreDeReparation.Parameters["$EtatEntite"].Value = (int)EtatEntite.Actif;
                        commandOrdreDeReparation.Parameters["$Numero"].Value = ordreDeReparation.Numero;
                        // TiersExecutantId is written as null for every order loaded here. No
                        // value is read from the order.
                        commandOrdreDeReparation.Parameters["$TiersExecutantId"].Value = null;
                        commandOrdreDeReparation.Parameters["$Objet"].Value = ordreDeReparation.Objet;
                        commandOrdreDeReparation.Parameters["$Description"].Value = ordreDeReparation.Description;
                        // DateProgrammee fills the DateProgrammeeDebut column. Each of the two
                        // planned dates is formatted only when it is present, so an order with no
                        // start date but an end date gets a null start and a text end.
                        commandOrdreDeReparation.Parameters["$DateProgrammeeDebut"].Value = (ordreDeReparation.DateProgrammee != null) ? ordreDeReparation.DateProgrammee.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        commandOrdreDeReparation.Parameters["$DateProgrammeeFin"].Value = (ordreDeReparation.DateProgrammeeFin != null) ? ordreDeReparation.DateProgrammeeFin.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                        commandOrdreDeReparation.Parameters["$ServiceExecutantId"].Value = ordreDeReparation.ServiceExecutantId;
                        commandOrdreDeReparation.Parameters["$EtatTravaux"].Value = ordreDeReparation.EtatTravaux;
                        commandOrdreDeReparation.Parameters["$Compteur"].Value = ordreDeReparation.Compteur;
                        commandOrdreDeReparation.Parameters["$NatureActiviteId"].Value = ordreDeReparation.NatureActiviteId;
                        commandOrdreDeReparation.Parameters["$VehiculeId"].Value = ordreDeReparation.VehiculeId;
                        // DateOR is formatted without a null check, unlike the two planned dates
                        // above.
                        commandOrdreDeReparation.Parameters["$DateOR"].Value = ordreDeReparation.DateOR.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        commandOrdreDeReparation.Parameters["$MaitreDOeuvreId"].Value = ordreDeReparation.MaitreDOeuvreId;
                        commandOrdreDeReparation.Parameters["$PrioriteId"].Value = ordreDeReparation.PrioriteId;

                        // An uncaught failure on the order row ends the load before Commit.
                        commandOrdreDeReparation.ExecuteNonQuery();

                        // Same rule as for tasks. Link failures propagate outside Oracle and on
                        // Oracle 12, and are skipped on other Oracle setups.
                        if (!Context.IsOracle() || Context.IsOracle12())
                        {
                            if (ordreDeReparation.PiecesJointes != null)
                            {
                                foreach (var pieceJointe in ordreDeReparation.PiecesJointes)
                                {

                                    commandOrdreDeReparationPieceJointe.Parameters["$OrdreDeReparationId"].Value = ordreDeReparation.Id;
                                    commandOrdreDeReparationPieceJointe.Parameters["$PieceJointeId"].Value = pieceJointe.Id;
                                    commandOrdreDeReparationPieceJointe.ExecuteNonQuery();

                                }
                            }
                            else
                            {
                                // A null attachment list falls back to the attachments of other
                                // orders in the list that carry the same Id.
                                foreach (var pieceJointe in ordresDeReparation.Where(x => x.Id == ordreDeReparation.Id && x.PiecesJointes != null).SelectMany(x => x.PiecesJointes).ToList())
                                {
                                    commandOrdreDeReparationPieceJointe.Parameters["$OrdreDeReparationId"].Value = ordreDeReparation.Id;
                                    commandOrdreDeReparationPieceJointe.Parameters["$PieceJointeId"].Value = pieceJointe.Id;
                                    commandOrdreDeReparationPieceJointe.ExecuteNonQuery();
                                }
                            }
                        }
                        else
                        {
                            if (ordreDeReparation.PiecesJointes != null)
                            {
                                foreach (var pieceJointe in ordreDeReparation.PiecesJointes)
                                {

                                    commandOrdreDeReparationPieceJointe.Parameters["$OrdreDeReparationId"].Value = ordreDeReparation.Id;
                                    commandOrdreDeReparationPieceJointe.Parameters["$PieceJointeId"].Value = pieceJointe.Id;
                                    // Each link insert that fails is skipped on its own. The
                                    // remaining links and the order row are still committed.
                                    try
                                    {
                                        commandOrdreDeReparationPieceJointe.ExecuteNonQuery();
                                    }
                                    catch (Exception)
                                    {
                                        //pieces jointes deja associées à un autre ordre de réparation
                                    }

                                }
                            }
                            else
                            {
                                // Same-Id fallback, with each insert allowed to fail on its own.
                                foreach (var pieceJointe in ordresDeReparation.Where(x => x.Id == ordreDeReparation.Id && x.PiecesJointes != null).SelectMany(x => x.PiecesJointes).ToList())
                                {
                                    commandOrdreDeReparationPieceJointe.Parameters["$OrdreDeReparationId"].Value = ordreDeReparation.Id;
                                    commandOrdreDeReparationPieceJointe.Parameters["$PieceJointeId"].Value = pieceJointe.Id;
                                    try
                                    {
                                        commandOrdreDeReparationPieceJointe.ExecuteNonQuery();
                                    }
                                    catch (Exception)
                                    {
                                        //pieces jointes deja associées à un autre ordre de réparation
                                    }
                                }
                            }

                        }


                    }

                }

                // Commits every order and link row processed in this call.
                transaction.Commit();
            }
        }

        /// <summary>
        /// Forwards to the injected intervention-patrimony service, filtering by intervention ids.
        /// </summary>
        private List<InterventionPatrimoine> GetInterventionPatrimoinesFromInterventionIds(List<int> listInterventionIds)
        {
            return m_interventionPatrimoineService.GetFromInterventionIds(listInterventionIds);
        }

        /// <summary>
        /// Same service, filtered by repair order ids.
        /// </summary>
        private List<InterventionPatrimoine> GetInterventionPatrimoinesFromORVIds(List<int> listORVIds)
        {
            return m_interventionPatrimoineService.GetFromORVIds(listORVIds);
        }

        /// <summary>
        /// Same service, filtered by task ids.
        /// </summary>
        private List<InterventionPatrimoine> GetInterventionPatrimoinesFromTacheIds(List<int> listTacheIds)
        {
            return m_interventionPatrimoineService.GetFromTacheIds(listTacheIds);
        }

        /// <summary>
        /// Passes the result of IsConnectedUserMagasinier() along with the ids, so the service
        /// receives the current user's status on every call.
        /// </summary>
        private Dalrozo.Data.Models.Patrimoine.Patrimoine[] GetPatrimoinesFromIds(List<int> listPatrimoineIds)
        {
            return m_patrimoineService.GetPatrimoinesFromIds(listPatrimoineIds, IsConnectedUserMagasinier());
        }

        /// <summary>
        /// Turns patrimony models returned by GetPatrimoinesFromIds into the form stored in the
        /// local database.
        /// </summary>
        private PatrimoineDalrozoDb[] GetPatrimoineMobileFromPatrimoine(Dalrozo.Data.Models.Patrimoine.Patrimoine[] listPatrimoine)
        {
            return m_patrimoineService.GetPatrimoineMobileFromPatrimoine(listPatrimoine);
        }

        /// <summary>
        /// Reads characteristic values restricted both to the given patrimony ids and to the given
        /// characteristic ids. Its result feeds the list, reading and equipment readers below.
        /// </summary>
        private EquipementValeurCaracteristiqueMobile[] GetEquipementValeurCaracteristiques(List<int> listPat, List<int> listCaracteristiqueIds)
        {
            return m_equipementValeursCaracteristiquesService.GetForDalrozoDb(listPat, listCaracteristiqueIds);
        }

        /// <summary>
        /// Takes the values from GetEquipementValeurCaracteristiques as input, so it must be called
        /// after that method.
        /// </summary>
        private EquipementValeurCaracteristiqueListe[] GetEquipementValeurCaracteristiqueListes(EquipementValeurCaracteristiqueMobile[] listEQVC)
        {
            return m_equipementValeursCaracteristiqueListesService.GetFromEQVC(listEQVC);
        }

        /// <summary>
        /// Also built from those characteristic values, but takes them as a List rather than an
        /// array.
        /// </summary>
        private List<EquipementReleveCaracteristique> GetEquipementReleveCaracteristiquesFromEQVCIds(List<EquipementValeurCaracteristiqueMobile> listEQVC)
        {
            return m_equipementReleveCaracteristiqueService.GetFromEQVC(listEQVC);
        }

        /// <summary>
        /// Readings for the given equipment characteristic values. Its output is the input of
        /// GetReleveCaracteristiqueListesFromReleve.
        /// </summary>
        private EquipementValeurCaracteristiqueReleveDalrozoDb[] GetReleveCaracteristiquesFromEQVC(EquipementValeurCaracteristiqueMobile[] listEQVC)
        {
            return m_valeurCaracteristiqueReleveService.GetFromEQVC(listEQVC);
        }

        /// <summary>
        /// Second step after GetReleveCaracteristiquesFromEQVC. It forwards the array of readings
        /// to the reading-list service.
        /// </summary>
        private ValeurCaracteristiqueListeReleve[] GetReleveCaracteristiqueListesFromReleve(EquipementValeurCaracteristiqueReleveDalrozoDb[] listEQVCR)
        {
            return m_valeurCaracteristiqueListeReleveService.GetFromReleve(listEQVCR);
        }

        /// <summary>
        /// Builds equipment entries from equipment ids together with characteristic values already
        /// read, so those values must be fetched first.
        /// </summary>
        private EquipementMobile[] GetEquipementFromPatrimoine(List<int> listEqtIds, EquipementValeurCaracteristiqueMobile[] listEQVC)
        {
            return m_patrimoineEquipementService.GetEquipementsMobileFromEqt(listEqtIds, listEQVC);
        }

        /// <summary>
        /// Starting point of the declarative-element chain. It takes patrimony entries already
        /// converted by GetPatrimoineMobileFromPatrimoine.
        /// </summary>
        private List<ElementValeurCaracteristiqueMobile> GetElementValeurCaracteristiques(List<PatrimoineDalrozoDb> listePat)
        {
            return m_elementValeursCaracteristiquesService.GetForDalrozoDb(listePat);
        }

        /// <summary>
        /// Uses the element values from GetElementValeurCaracteristiques.
        /// </summary>
        private List<ElementDeclaratifValeurCaracteristiqueListe> GetElementValeurCaracteristiqueListes(List<ElementValeurCaracteristiqueMobile> listEDVC)
        {
            return m_elementValeursCaracteristiqueListesService.GetFromEDVC(listEDVC);
        }

        /// <summary>
        /// Readings for element values. The same reading service handles the equipment variant
        /// through another overload.
        /// </summary>
        private List<ElementValeurCaracteristiqueReleveDalrozoDb> GetReleveCaracteristiquesFromEDVC(List<ElementValeurCaracteristiqueMobile> listEDVC)
        {
            return m_valeurCaracteristiqueReleveService.GetFromEDVC(listEDVC);
        }

        /// <summary>
        /// Calls the list-based overload of the same reading-list service used by
        /// GetReleveCaracteristiqueListesFromReleve.
        /// </summary>
        private List<ValeurCaracteristiqueListeReleve> GetEDReleveCaracteristiqueListesFromReleve(List<ElementValeurCaracteristiqueReleveDalrozoDb> listEDVCR)
        {
            return m_valeurCaracteristiqueListeReleveService.GetFromReleve(listEDVCR);
        }


        /// <summary>
        /// Second step of the address chain. It takes addresses returned by GetAdressesFromEqtIds.
        /// </summary>
        private List<PatrimoineAdresse> GetPatrimoineAdresseFromAds(List<AdresseMobile> listAds)
        {
            return m_patrimoineAdresseService.GetPatrimoineAdresseFromAds(listAds);
        }

        /// <summary>
        /// First step of the address chain: it reads addresses for the given equipment ids.
        /// </summary>
        private List<AdresseMobile> GetAdressesFromEqtIds(List<int> listEqtIds)
        {
            return m_patrimoineAdresseService.GetAdressesFromEqtIds(listEqtIds);
        }
    }
}
