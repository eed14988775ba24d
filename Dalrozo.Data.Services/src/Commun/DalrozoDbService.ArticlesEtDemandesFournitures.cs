/*
 * Copies articles with their per-store stock rows, supply requests with their attachment links,
 * and supply-request lines from queryable sources into tables of the SQLite connection passed in.
 * Each method builds its parameterized INSERT commands once, opens a transaction, enumerates its
 * query, rebinds every parameter value for each row and executes, then commits. Child rows are
 * written in the same pass as their parent: ArticlesMagasin rows follow each article, and
 * DemandeFourniturePieceJointe rows follow each request. After each commit, LoadSynchronisation is
 * called with the matching IdentifiantSynchro value. None of the methods deletes existing rows
 * from the target tables before inserting.
 */
using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Contrats;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Services.Commun;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Contrats;
using Dalrozo.Data.Services.Magasins;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.IO.Compression;
using System.Linq;
using System.Net.Http;
using System.Net.Http.Headers;

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService : Service, IDalrozoDbService
    {
        /// <summary>
        /// Writes one Articles row per article, taking most columns from its ArticleModele,
        /// followed by one ArticlesMagasin row per store entry of that article, all inside a single
        /// transaction.
        /// </summary>
        private void LoadArticles(SQLiteConnection connection, IQueryable<Article> articles)
        {
            // Stays null unless the GestionCMBox setting is on; it is then filled once, so the
            // per-article lookup below searches memory instead of running a query per row.
            List<ArticleFabriquant> articleFabriquants = null;
            if (m_configurationApplicationService.GetValue<bool>(ParametreConfigApplication.GestionCMBox))
            {
                articleFabriquants = m_articleFabriquantService.Queries(null).ToList();
            }
            // Every column in the list has a matching $-named parameter added below; adding a
            // column means changing the SQL text, the parameter list and the loop assignment
            // together.
            string articleInsertSql = "INSERT INTO Articles (_id,Libelle,Number,fAffecter,UniteDeGestion,Divisibilite,CodeNatureArticle,GestionLot, ArticleModeleId, fPret, ReferenceFabriquant, QuantiteEnCommande, PrixDeVente, TauxDeTVAId, TypeArticle, Generique, HorsStock, Archive) values ($_id,$Libelle,$Number,$fAffecter,$UniteDeGestion,$Divisibilite,$CodeNatureArticle,$GestionLot, $ArticleModeleId, $fPret, $ReferenceFabriquant, $QuantiteEnCommande, $PrixDeVente, $TauxDeTVAId, $TypeArticle, $Generique, $HorsStock, $Archive)";
            string articleMagasinInsertSql = "INSERT INTO ArticlesMagasin (_id,ArticleId,MagasinId,MagasinLocalisationId,LibelleLocalisation,LocalisationParDefaut,QuantiteEnStock) values ($_id,$ArticleId,$MagasinId,$MagasinLocalisationId,$LibelleLocalisation,$LocalisationParDefaut,$QuantiteEnStock)";
            // Both commands run on the same connection as the transaction, so all their inserts
            // are kept or discarded together. If an exception leaves this block before Commit,
            // disposing the transaction discards the pending inserts and LoadSynchronisation is
            // not reached.
            using (var transaction = connection.BeginTransaction())
            using(var insertCommandArticle = new SQLiteCommand(articleInsertSql, connection))
            using (var insertCommandArticleMagasin = new SQLiteCommand(articleMagasinInsertSql, connection))
            {
                // Parameters are created once and only their Value changes per row, so each loop
                // pass must assign every parameter; a value that is not reassigned would carry
                // over from the previous article.
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$Number", DbType.String));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$fAffecter", DbType.Int32));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$UniteDeGestion", DbType.String));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$Divisibilite", DbType.Int32));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$CodeNatureArticle", DbType.Int32));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$GestionLot", DbType.Int32));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$ArticleModeleId", DbType.Int32));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$fPret", DbType.Int32));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$ReferenceFabriquant", DbType.String));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$QuantiteEnCommande", DbType.Decimal));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$PrixDeVente", DbType.Decimal));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$TauxDeTVAId", DbType.Int32));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$TypeArticle", DbType.Int16));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$Generique", DbType.Int16));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$HorsStock", DbType.Int16));
                insertCommandArticle.Parameters.Add(new SQLiteParameter("$Archive", DbType.Int16));
                // The ArticlesMagasin command reuses the names $_id and others, but each command
                // has its own parameter collection, so the names do not collide.
                insertCommandArticleMagasin.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                insertCommandArticleMagasin.Parameters.Add(new SQLiteParameter("$ArticleId", DbType.Int32));
                insertCommandArticleMagasin.Parameters.Add(new SQLiteParameter("$MagasinId", DbType.Int32));
                insertCommandArticleMagasin.Parameters.Add(new SQLiteParameter("$MagasinLocalisationId", DbType.Int32));
                insertCommandArticleMagasin.Parameters.Add(new SQLiteParameter("$LibelleLocalisation", DbType.String));
                insertCommandArticleMagasin.Parameters.Add(new SQLiteParameter("$LocalisationParDefaut", DbType.Int32));
                insertCommandArticleMagasin.Parameters.Add(new SQLiteParameter("$QuantiteEnStock", DbType.Decimal));
		
		        // Enumerating the IQueryable runs the source query here; ArticleModele is read for
		        // every article, so each article is expected to carry a loaded model.
		        foreach (var article in articles)
		        {
		            insertCommandArticle.Parameters["$_id"].Value = article.Id;
		            insertCommandArticle.Parameters["$Libelle"].Value = article.DesignationComplet;
                    insertCommandArticle.Parameters["$Number"].Value = article.Numero;
                    // fAffecter, UniteDeGestion, Divisibilite, GestionLot and fPret come from the
                    // shared article model, not from the article itself, so articles of the same
                    // model get the same values.
                    insertCommandArticle.Parameters["$fAffecter"].Value = article.ArticleModele.fAffecter;
                    insertCommandArticle.Parameters["$UniteDeGestion"].Value = article.ArticleModele.UniteDeGestion;
                    insertCommandArticle.Parameters["$Divisibilite"].Value = article.ArticleModele.Divisibilite;
                    // NatureArticle is converted to its integer value to match the Int32 parameter
                    // declared for CodeNatureArticle.
                    insertCommandArticle.Parameters["$CodeNatureArticle"].Value = Convert.ToInt32(article.ArticleModele.NatureArticle);
                    insertCommandArticle.Parameters["$GestionLot"].Value = article.ArticleModele.GestionLot;
                    insertCommandArticle.Parameters["$ArticleModeleId"].Value = article.ArticleModeleId;
                    insertCommandArticle.Parameters["$fPret"].Value = article.ArticleModele.fPret;
                    // The setting is read again for every article rather than once before the
                    // loop.
                    if (m_configurationApplicationService.GetValue<bool>(ParametreConfigApplication.GestionCMBox))
                    {
                        // Among the manufacturer links of this article, sorting by
                        // ReferenceFabriquantConseille in descending order puts the greatest value
                        // first, and that row's reference is used; with no link, FirstOrDefault
                        // gives null.
                        var articleFabriquant = articleFabriquants.Where(af => af.ArticleId == article.Id)
                            .OrderByDescending(x => x.ReferenceFabriquantConseille)
                            .FirstOrDefault();
                        if (articleFabriquant != null)
                        {
                            insertCommandArticle.Parameters["$ReferenceFabriquant"].Value =
                                articleFabriquant.ReferenceFabriquant;
                        }
                        else
                        {
                            // Null is assigned explicitly in both fallback branches so that the
                            // previous article's reference is not reused by the shared parameter.
                            insertCommandArticle.Parameters["$ReferenceFabriquant"].Value = null;
                        }
                    }
                    else
                    {
                        insertCommandArticle.Parameters["$ReferenceFabriquant"].Value = null;
                    }
                    insertCommandArticle.Parameters["$QuantiteEnCommande"].Value = article.ArticleModele.QuantiteEnCommande;
                    insertCommandArticle.Parameters["$PrixDeVente"].Value = article.PrixDeVente;
                    insertCommandArticle.Parameters["$TauxDeTVAId"].Value = article.ArticleModele.TauxDeTVAId;
                    insertCommandArticle.Parameters["$TypeArticle"].Value = article.ArticleModele.TypeArticle;
                    insertCommandArticle.Parameters["$Generique"].Value = article.ArticleModele.Generique;
                    insertCommandArticle.Parameters["$HorsStock"].Value = article.ArticleModele.HorsStock;
                    // Archive takes the article's own Archivage flag, not a value of the model.
                    insertCommandArticle.Parameters["$Archive"].Value = article.Archivage;
                    // The article row is inserted before its store rows, so each ArticlesMagasin
                    // row written below has its parent already present in the same transaction.
                    insertCommandArticle.ExecuteNonQuery();
                    
                    // An article with a null store collection gets only its Articles row; an empty
                    // collection has the same result.
                    if (article.ArticleMagasins != null)
                    {
                        foreach (var articleMagasin in article.ArticleMagasins)
                        {
                            insertCommandArticleMagasin.Parameters["$_id"].Value = articleMagasin.Id;
                            insertCommandArticleMagasin.Parameters["$ArticleId"].Value = articleMagasin.ArticleId;
                            insertCommandArticleMagasin.Parameters["$MagasinId"].Value = articleMagasin.MagasinId;
                            insertCommandArticleMagasin.Parameters["$MagasinLocalisationId"].Value = articleMagasin.MagasinLocalisationId;
                            // A store entry with no localisation gets the PasDeLocalisation
                            // resource text as its label; otherwise the full label of the
                            // localisation is stored.
                            insertCommandArticleMagasin.Parameters["$LibelleLocalisation"].Value = articleMagasin.MagasinLocalisation == null ? 
                                Strings.PasDeLocalisation : articleMagasin.MagasinLocalisation.LibelleComplet;
                            insertCommandArticleMagasin.Parameters["$LocalisationParDefaut"].Value = articleMagasin.LocalisationParDefaut;
                            insertCommandArticleMagasin.Parameters["$QuantiteEnStock"].Value = articleMagasin.QuantiteEnStock;
                            // One row is inserted per store entry; an article stocked in three
                            // locations produces three ArticlesMagasin rows with its id as
                            // ArticleId.
                            insertCommandArticleMagasin.ExecuteNonQuery();
                        }
                    }
		        }
                // Commit runs only after every article and store row was inserted without an
                // exception escaping.
                transaction.Commit();
		    }
            // Called after the transaction is committed and disposed, so it runs outside that
            // transaction.
            LoadSynchronisation(connection, IdentifiantSynchro.Articles);
        }

        /// <summary>
        /// Writes one DemandeFourniture row per supply request and, right after it, one
        /// DemandeFourniturePieceJointe row per attached file, in a single transaction.
        /// </summary>
        private void LoadDemandesFournitures(SQLiteConnection connection, IQueryable<DemandeFourniture> demandesFourniture)
        {
            string demandeFournitureInsertSql = "INSERT INTO DemandeFourniture (_id,TimeStamp,EtatEntite,Numero,DateDemande,Objet,EtatDemande,EtatTravaux,TypeVentil,PrioriteId,TiersDemandeurId,ServiceGestionnaireId,BonDeTravauxId,OrdreDeReparationId,TypePatrimoine,PatrimoineId,MagasinId,Demandeur,DateSouhaitee) values ($_id,$TimeStamp,$EtatEntite,$Numero,$DateDemande,$Objet,$EtatDemande,$EtatTravaux,$TypeVentil,$PrioriteId,$TiersDemandeurId,$ServiceGestionnaireId,$BonDeTravauxId,$OrdreDeReparationId,$TypePatrimoine,$PatrimoineId,$MagasinId,$Demandeur,$DateSouhaitee)";
            // The link table holds only the pair of ids; no _id is supplied for it.
            string demandeFournituresPjInsertSql = "INSERT INTO DemandeFourniturePieceJointe (DemandeFournitureId,PieceJointeId)values ($DemandeFournitureId,$PieceJointeId)";
            using (var transaction = connection.BeginTransaction())
            using (var insertCommandDemandeFournitures = new SQLiteCommand(demandeFournitureInsertSql, connection))
            using (var insertCommandDemandeFournitureJointes = new SQLiteCommand(demandeFournituresPjInsertSql, connection))
            {
                // As with the articles, parameters are declared once and their values are
                // overwritten for every request and every attachment.
                insertCommandDemandeFournitureJointes.Parameters.Add(new SQLiteParameter("$DemandeFournitureId", DbType.Int32));
                insertCommandDemandeFournitureJointes.Parameters.Add(new SQLiteParameter("$PieceJointeId", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$Numero", DbType.String));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$DateDemande", DbType.String));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$Objet", DbType.String));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$EtatDemande", DbType.Int16));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$EtatTravaux", DbType.Int16));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$TypeVentil", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$PrioriteId", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$TiersDemandeurId", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$ServiceGestionnaireId", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$BonDeTravauxId", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$OrdreDeReparationId", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$TypePatrimoine", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$PatrimoineId", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$MagasinId", DbType.Int32));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$Demandeur", DbType.String));
                insertCommandDemandeFournitures.Parameters.Add(new SQLiteParameter("$DateSouhaitee", DbType.String));

                // Dates are stored as text, so every DateTime below is formatted with the same
                // pattern for values to compare consistently as strings.
                foreach (var demandeFourniture in demandesFourniture)
                {
                    insertCommandDemandeFournitures.Parameters["$_id"].Value = demandeFourniture.Id;
                    // The pattern gives year-month-day, a literal T, then hours, minutes, seconds
                    // and milliseconds, with no time zone part.
                    insertCommandDemandeFournitures.Parameters["$TimeStamp"].Value = demandeFourniture.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    // EtatEntite is always written as 0 for every loaded request, whatever the
                    // source entity holds.
                    insertCommandDemandeFournitures.Parameters["$EtatEntite"].Value = 0;
                    insertCommandDemandeFournitures.Parameters["$Numero"].Value = demandeFourniture.Numero;
                    insertCommandDemandeFournitures.Parameters["$DateDemande"].Value = demandeFourniture.DateDemande.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    insertCommandDemandeFournitures.Parameters["$Objet"].Value = demandeFourniture.Objet;
                    // The enum values are cast to short and int to match the Int16 and Int32
                    // parameter types declared above.
                    insertCommandDemandeFournitures.Parameters["$EtatDemande"].Value = (short)demandeFourniture.EtatDemande;
                    insertCommandDemandeFournitures.Parameters["$EtatTravaux"].Value = (short)demandeFourniture.EtatTravaux;
                    insertCommandDemandeFournitures.Parameters["$TypeVentil"].Value = (int)demandeFourniture.TypeVentil;
                    insertCommandDemandeFournitures.Parameters["$PrioriteId"].Value = demandeFourniture.PrioriteId;
                    insertCommandDemandeFournitures.Parameters["$TiersDemandeurId"].Value = demandeFourniture.TiersDemandeurId;
                    insertCommandDemandeFournitures.Parameters["$ServiceGestionnaireId"].Value = demandeFourniture.ServiceGestionnaireId;
                    insertCommandDemandeFournitures.Parameters["$BonDeTravauxId"].Value = demandeFourniture.BonDeTravauxId;
                    insertCommandDemandeFournitures.Parameters["$OrdreDeReparationId"].Value = demandeFourniture.OrdreDeReparationId;
                    insertCommandDemandeFournitures.Parameters["$TypePatrimoine"].Value = demandeFourniture.TypePatrimoine;
                    insertCommandDemandeFournitures.Parameters["$PatrimoineId"].Value = demandeFourniture.PatrimoineId;
                    insertCommandDemandeFournitures.Parameters["$MagasinId"].Value = demandeFourniture.MagasinId;
                    insertCommandDemandeFournitures.Parameters["$Demandeur"].Value = demandeFourniture.Demandeur;
                    // A request with no desired date stores null for DateSouhaitee instead of a
                    // formatted string.
                    insertCommandDemandeFournitures.Parameters["$DateSouhaitee"].Value = demandeFourniture.DateSouhaitee.HasValue ? demandeFourniture.DateSouhaitee.Value.ToString("yyyy-MM-ddTHH:mm:ss.fff") : null;
                    // The request row is inserted before its attachment links so each link refers
                    // to a request already written in this transaction.
                    insertCommandDemandeFournitures.ExecuteNonQuery();

                    // Two paths with the same inserts: when the context is not Oracle, or is
                    // Oracle 12, a failing link insert propagates and aborts the load; on the
                    // other Oracle contexts each failing link insert is caught and skipped.
                    if (!(Context.IsOracle()) || Context.IsOracle12())
                    {
                        // When the entity's attachment collection was not loaded, the attachments
                        // are fetched again from the source query for this request's Id.
                        if (demandeFourniture.PiecesJointes == null)
                        {
                            // This re-runs the source query filtered on the current Id and
                            // projects its PiecesJointes, so the attachments come from the query
                            // instead of the entity's null collection.
                            var demandes =
                                demandesFourniture.Where(x => x.Id == demandeFourniture.Id).SelectMany(x => x.PiecesJointes)
                                    .ToList();
                            foreach (var pj in demandes)
                            {
                                insertCommandDemandeFournitureJointes.Parameters["$DemandeFournitureId"]
                                    .Value = demandeFourniture.Id;
                                insertCommandDemandeFournitureJointes.Parameters["$PieceJointeId"].Value
                                    = pj.Id;
                                insertCommandDemandeFournitureJointes.ExecuteNonQuery();
                            }
                        }
                        else
                        {
                            // With the collection present, each attachment produces one link row
                            // holding the request id and the attachment id.
                            foreach (var pj in demandeFourniture.PiecesJointes)
                            {
                                insertCommandDemandeFournitureJointes.Parameters["$DemandeFournitureId"].Value = demandeFourniture.Id;
                                insertCommandDemandeFournitureJointes.Parameters["$PieceJointeId"].Value = pj.Id;
                                insertCommandDemandeFournitureJointes.ExecuteNonQuery();
                            }
                        }
                    }
                    else
                    {
                        // Same re-query as above for requests whose attachment collection is null,
                        // used on the Oracle contexts that take this branch.
                        if (demandeFourniture.PiecesJointes == null)
                        {
                            var demandes =
                                demandesFourniture.Where(x => x.Id == demandeFourniture.Id).SelectMany(x => x.PiecesJointes)
                                    .ToList();
                            foreach (var pj in demandes)
                            {
                                insertCommandDemandeFournitureJointes.Parameters["$DemandeFournitureId"].Value = demandeFourniture.Id;
                                insertCommandDemandeFournitureJointes.Parameters["$PieceJointeId"].Value = pj.Id;
                                // Any exception from this insert is swallowed, so the loop moves
                                // on to the next attachment and the transaction continues.
                                try
                                {
                                    insertCommandDemandeFournitureJointes.ExecuteNonQuery();
                                }
                                catch (Exception)
                                {
                                    //case même piece jointe
                                }
                            }
                        }
                        else
                        {
                            // Attachments taken from the loaded collection, with the same
                            // per-insert exception handling as the re-queried case.
                            foreach (var pj in demandeFourniture.PiecesJointes)
                            {
                                insertCommandDemandeFournitureJointes.Parameters["$DemandeFournitureId"].Value = demandeFourniture.Id;
                                insertCommandDemandeFournitureJointes.Parameters["$PieceJointeId"].Value = pj.Id;
                                try
                                {
                                    insertCommandDemandeFournitureJointes.ExecuteNonQuery();
                                }
                                catch (Exception)
                                {
                                    //case même piece jointe
                                }
                            }
                        }
                    }
                }
                // Reached only if no exception escaped; on these Oracle contexts, skipped link
                // inserts do not prevent the commit.
                transaction.Commit();
            }
            // Runs after the commit, outside the transaction.
            LoadSynchronisation(connection, IdentifiantSynchro.DemandesFourniture);
        }
        /// <summary>
        /// Writes one DemandeFournitureLigne row per supply-request line in a single transaction,
        /// with no child rows.
        /// </summary>
        private void LoadDemandeFournitureLignes(SQLiteConnection connection, IQueryable<DemandeFournitureLigne> demandeFournitureLignes)
        {
            // DemandeFournitureId links each line to a request row; this method writes only the
            // lines and does not insert or check the parent request.
            string demandeFournitureLigneInsertSql = "INSERT INTO DemandeFournitureLigne (_id,TimeStamp,EtatEntite,DemandeFournitureId,ArticleId,Designation,QteDemandee,QteAcceptee,Commentaire) values ($_id,$TimeStamp,$EtatEntite,$DemandeFournitureId,$ArticleId,$Designation,$QteDemandee,$QteAcceptee,$Commentaire)";
            // As in the other loaders, an exception before Commit discards all line inserts of
            // this call and skips LoadSynchronisation.
            using (var transaction = connection.BeginTransaction())
            using (var insertCommandDemandeFournitureLignes = new SQLiteCommand(demandeFournitureLigneInsertSql, connection))
            {
                insertCommandDemandeFournitureLignes.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                insertCommandDemandeFournitureLignes.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                insertCommandDemandeFournitureLignes.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                insertCommandDemandeFournitureLignes.Parameters.Add(new SQLiteParameter("$DemandeFournitureId", DbType.Int32));
                insertCommandDemandeFournitureLignes.Parameters.Add(new SQLiteParameter("$ArticleId", DbType.Int32));
                insertCommandDemandeFournitureLignes.Parameters.Add(new SQLiteParameter("$Designation", DbType.String));
                insertCommandDemandeFournitureLignes.Parameters.Add(new SQLiteParameter("$QteDemandee", DbType.Decimal));
                insertCommandDemandeFournitureLignes.Parameters.Add(new SQLiteParameter("$QteAcceptee", DbType.Decimal));
                insertCommandDemandeFournitureLignes.Parameters.Add(new SQLiteParameter("$Commentaire", DbType.String));

                // Each line overwrites all nine parameter values before executing, so no value
                // carries over from the previous line.
                foreach (var demandeFournitureLigne in demandeFournitureLignes)
                {
                    insertCommandDemandeFournitureLignes.Parameters["$_id"].Value = demandeFournitureLigne.Id;
                    insertCommandDemandeFournitureLignes.Parameters["$TimeStamp"].Value = demandeFournitureLigne.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    // EtatEntite is fixed at 0 for every line, as for the requests.
                    insertCommandDemandeFournitureLignes.Parameters["$EtatEntite"].Value = 0;
                    insertCommandDemandeFournitureLignes.Parameters["$DemandeFournitureId"].Value = demandeFournitureLigne.DemandeFournitureId;
                    insertCommandDemandeFournitureLignes.Parameters["$ArticleId"].Value = demandeFournitureLigne.ArticleId;
                    insertCommandDemandeFournitureLignes.Parameters["$Designation"].Value = demandeFournitureLigne.Designation;
                    insertCommandDemandeFournitureLignes.Parameters["$QteDemandee"].Value = demandeFournitureLigne.QteDemandee;
                    // The QteAccepte property feeds the QteAcceptee column; the names differ by
                    // one letter.
                    insertCommandDemandeFournitureLignes.Parameters["$QteAcceptee"].Value = demandeFournitureLigne.QteAccepte;
                    insertCommandDemandeFournitureLignes.Parameters["$Commentaire"].Value = demandeFournitureLigne.Commentaire;
                    insertCommandDemandeFournitureLignes.ExecuteNonQuery();
                }
                // Commit makes all line inserts visible together.
                transaction.Commit();
            }
            // Called after the lines are committed, with the identifier for request lines.
            LoadSynchronisation(connection, IdentifiantSynchro.DemandeFournitureLignes);
        }
    }
}
