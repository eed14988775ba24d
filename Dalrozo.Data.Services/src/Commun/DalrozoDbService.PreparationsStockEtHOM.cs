/*
 * Copies data from the application's services into tables of a local SQLite database, one table
 * per method: stock and HOM preparation lines for a set of stores, delivery users, article items
 * of a patrimoine list with an optional management code, controls for HOM items, and scrap causes.
 * Each method runs the same sequence: fetch rows from a service, open a transaction on the
 * caller's connection, build one INSERT with typed parameters, rebind and execute it per row,
 * commit, then call LoadSynchronisation with that table's IdentifiantSynchro value. The connection
 * is supplied by the caller and is neither opened nor closed here.
 */
using Dalrozo.Data.DTOs.Magasins;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.HOM;
using Dalrozo.Data.Services.Interventions;
using Dalrozo.Data.Services.Magasins;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Services.Ressources;
using Dalrozo.Utils;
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
		/// Fills PreparationStock with the stock preparation lines of the given stores for the
		/// connected user.
		/// </summary>
		private void LoadPreparationsStock(SQLiteConnection connection, IQueryable<Magasin> magasins)
		{
			// Store ids are materialized with ToList before the call, and the user's CodeTiers is
			// a second filter; the cast throws InvalidCastException if connectedUser is not a
			// UtilisateurSansMotDePasse. The returned IQueryable is only enumerated in the
			// foreach, so its query runs while the transaction is open.
			IQueryable<DemandeFournitureLigneCB> preparationsCB = m_demandeFournitureLignesService.GetDemandeFournitureLigneStockCB(magasins.Select(x=>x.Id).ToList(),((UtilisateurSansMotDePasse)connectedUser).CodeTiers);

			string sql = "INSERT INTO PreparationStock (_id,DemandeFournitureId,NumeroDFO,ArticleMagasinId,MagasinId,MagasinierId,MagasinNumero,NumeroArticle,ArticleId,Qte,BordereauLivLigneDeDemandeId,NumeroColis) values ($_id,$DemandeFournitureId,$NumeroDFO,$ArticleMagasinId,$MagasinId,$MagasinierId,$MagasinNumero,$NumeroArticle,$ArticleId,$Qte,$BordereauLivLigneDeDemandeId,$NumeroColis)";

			// All inserts share one transaction. If any ExecuteNonQuery throws, Commit is never
			// reached, disposing the uncommitted transaction rolls it back, and
			// LoadSynchronisation is skipped because the exception propagates.
			using (SQLiteTransaction transaction = connection.BeginTransaction())
			{
				using (SQLiteCommand myCommand = new SQLiteCommand(sql, connection))
				{
					// Parameters are created once with their DbType and only their Value changes
					// per row; each name must match a $ placeholder in the SQL text or the insert
					// fails.
					myCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$DemandeFournitureId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$NumeroDFO", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$ArticleMagasinId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$MagasinId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$MagasinierId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$MagasinNumero", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$NumeroArticle", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$ArticleId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$Qte", DbType.Decimal));
					myCommand.Parameters.Add(new SQLiteParameter("$BordereauLivLigneDeDemandeId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$NumeroColis", DbType.String));


					foreach (DemandeFournitureLigneCB preparationCB in preparationsCB)
					{
						myCommand.Parameters["$_id"].Value = preparationCB.Id;
						myCommand.Parameters["$DemandeFournitureId"].Value = preparationCB.DemandeFournitureId;
						// An empty or null NumeroDFO is bound as null rather than an empty string,
						// so "" and null read back the same from the local table; the same rule
						// applies to MagasinNumero, NumeroArticle and NumeroColis.
						myCommand.Parameters["$NumeroDFO"].Value = string.IsNullOrEmpty(preparationCB.NumeroDFO) ? (object)null : preparationCB.NumeroDFO;
						myCommand.Parameters["$ArticleMagasinId"].Value = preparationCB.ArticleMagasinId;
						myCommand.Parameters["$MagasinId"].Value = preparationCB.MagasinId;
						myCommand.Parameters["$MagasinierId"].Value = preparationCB.MagasinierId;
						myCommand.Parameters["$MagasinNumero"].Value = string.IsNullOrEmpty(preparationCB.MagasinNumero) ? (object)null : preparationCB.MagasinNumero;
						myCommand.Parameters["$NumeroArticle"].Value = string.IsNullOrEmpty(preparationCB.NumeroArticle) ? (object)null : preparationCB.NumeroArticle;
						myCommand.Parameters["$ArticleId"].Value = preparationCB.ArticleId;
						myCommand.Parameters["$Qte"].Value = preparationCB.Qte;
						myCommand.Parameters["$BordereauLivLigneDeDemandeId"].Value = preparationCB.BordereauLivLigneDeDemandeId;
						myCommand.Parameters["$NumeroColis"].Value = string.IsNullOrEmpty(preparationCB.NumeroColis) ? (object)null : preparationCB.NumeroColis;
						myCommand.ExecuteNonQuery();
					}
					// Commit happens after the last row, so a source with zero lines still commits
					// an empty transaction and still reaches LoadSynchronisation.
					transaction.Commit();
				}
			}
			// Runs only after a successful commit, tagging the work with the PreparationsStock
			// identifier.
			LoadSynchronisation(connection, IdentifiantSynchro.PreparationsStock);
		}

		/// <summary>
		/// Same sequence as LoadPreparationsStock but reads HOM lines through
		/// GetDemandeFournitureLigneHOMCB and writes PreparationHOM; the column list, parameter
		/// types and empty-to-null handling are identical, so both tables receive rows of the same
		/// shape.
		/// </summary>
		private void LoadPreparationsHOM(SQLiteConnection connection, IQueryable<Magasin> magasins)
		{
			IQueryable<DemandeFournitureLigneCB> preparationsCB = m_demandeFournitureLignesService.GetDemandeFournitureLigneHOMCB(magasins.Select(x => x.Id).ToList(), ((UtilisateurSansMotDePasse)connectedUser).CodeTiers);

			string sql = "INSERT INTO PreparationHOM (_id,DemandeFournitureId,NumeroDFO,ArticleMagasinId,MagasinId,MagasinierId,MagasinNumero,NumeroArticle,ArticleId,Qte,BordereauLivLigneDeDemandeId,NumeroColis) values ($_id,$DemandeFournitureId,$NumeroDFO,$ArticleMagasinId,$MagasinId,$MagasinierId,$MagasinNumero,$NumeroArticle,$ArticleId,$Qte,$BordereauLivLigneDeDemandeId,$NumeroColis)";

			using (SQLiteTransaction transaction = connection.BeginTransaction())
			{
				using (SQLiteCommand myCommand = new SQLiteCommand(sql, connection))
				{
					myCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$DemandeFournitureId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$NumeroDFO", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$ArticleMagasinId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$MagasinId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$MagasinierId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$MagasinNumero", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$NumeroArticle", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$ArticleId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$Qte", DbType.Decimal));
					myCommand.Parameters.Add(new SQLiteParameter("$BordereauLivLigneDeDemandeId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$NumeroColis", DbType.String));

					foreach (DemandeFournitureLigneCB preparationCB in preparationsCB)
					{
						myCommand.Parameters["$_id"].Value = preparationCB.Id;
						myCommand.Parameters["$DemandeFournitureId"].Value = preparationCB.DemandeFournitureId;
						myCommand.Parameters["$NumeroDFO"].Value = string.IsNullOrEmpty(preparationCB.NumeroDFO) ? (object)null : preparationCB.NumeroDFO;
						myCommand.Parameters["$ArticleMagasinId"].Value = preparationCB.ArticleMagasinId;
						myCommand.Parameters["$MagasinId"].Value = preparationCB.MagasinId;
						myCommand.Parameters["$MagasinierId"].Value = preparationCB.MagasinierId;
						myCommand.Parameters["$MagasinNumero"].Value = string.IsNullOrEmpty(preparationCB.MagasinNumero) ? (object)null : preparationCB.MagasinNumero;
						myCommand.Parameters["$NumeroArticle"].Value = string.IsNullOrEmpty(preparationCB.NumeroArticle) ? (object)null : preparationCB.NumeroArticle;
						myCommand.Parameters["$ArticleId"].Value = preparationCB.ArticleId;
						myCommand.Parameters["$Qte"].Value = preparationCB.Qte;
						myCommand.Parameters["$BordereauLivLigneDeDemandeId"].Value = preparationCB.BordereauLivLigneDeDemandeId;
						myCommand.Parameters["$NumeroColis"].Value = string.IsNullOrEmpty(preparationCB.NumeroColis) ? (object)null : preparationCB.NumeroColis;
						myCommand.ExecuteNonQuery();
					}
					transaction.Commit();
				}
			}
			LoadSynchronisation(connection, IdentifiantSynchro.PreparationsHOM);
		}

		/// <summary>
		/// Fills Livreurs with every user returned by GetLivreurs; unlike the preparation loaders
		/// it takes no store or user filter.
		/// </summary>
		private void LoadLivreurs(SQLiteConnection connection)
		{
			IQueryable<UtilisateurCB> utilisateurCBs = m_tiersService.GetLivreurs();

			string sql = "INSERT INTO Livreurs (_id,Login,Password,Name,Number) values ($_id,$Login,$Password,$Name,$Number)";

			using (SQLiteTransaction transaction = connection.BeginTransaction())
			{
				using (SQLiteCommand myCommand = new SQLiteCommand(sql, connection))
				{
					myCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$Login", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$Password", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$Name", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$Number", DbType.String));

					foreach (UtilisateurCB utilisateurCB in utilisateurCBs)
					{
						myCommand.Parameters["$_id"].Value = utilisateurCB.Id;
						// Login, Password and Number go in as null when empty or null, while Name
						// at the next step is bound unchanged, so an empty Name stays an empty
						// string.
						myCommand.Parameters["$Login"].Value = !string.IsNullOrEmpty(utilisateurCB.Login) ? utilisateurCB.Login : null;
						myCommand.Parameters["$Password"].Value = !string.IsNullOrEmpty(utilisateurCB.Password) ? utilisateurCB.Password : null;
						myCommand.Parameters["$Name"].Value = (utilisateurCB.Name);
						myCommand.Parameters["$Number"].Value = !string.IsNullOrEmpty(utilisateurCB.Number) ? utilisateurCB.Number : null;

						myCommand.ExecuteNonQuery();
					}
					transaction.Commit();
				}
			}
			// Reached only after the commit, with the Livreurs identifier.
			LoadSynchronisation(connection, IdentifiantSynchro.Livreurs);
		}

		/// <summary>
		/// Fills PatrimoineArticle from the given patrimoine list, adding a current assignment
		/// label for each item and, when allowed, a management code taken from an equipment
		/// characteristic.
		/// </summary>
		private void LoadPatrimoineArticles(SQLiteConnection connection, List<Models.Patrimoine.Patrimoine> patrimoines)
		{
			List<EquipementValeurCaracteristique> codeGestis = null;
			// True when menu id 520001 is among the ids returned by GetMenuIds; this and the
			// configuration flag below must both be true for any code to be written.
			bool isAdministrateur = m_utilisateurMenusService.GetMenuIds().Contains(520001);
			bool isCodeGestiActive = m_configurationApplicationService.GetValue<bool>(ParametreConfigApplication.PARM_ACTIV_CODEGEST);
			// codeGestis stays null unless both flags are true; it is only read further down under
			// the same double condition, so it is never dereferenced while null. The query keeps
			// characteristic values whose model is ACTIVATION_CODEGEST and whose patrimoine is a
			// PatrimoineArticle.
			if (isAdministrateur && isCodeGestiActive)
				codeGestis = m_equipementValeursCaracteristiquesService.Queries().Include(evc => evc.Caracteristique)
																				  .Include(evc => evc.Patrimoine)
																				  .Where(evc => evc.Caracteristique.ModeleCaracteristiqueId != null
																								&& evc.Caracteristique.ModeleCaracteristiqueId == (int)ModeleCaracteristiqueId.ACTIVATION_CODEGEST
																								&& evc.Patrimoine is PatrimoineArticle).ToList();

			// TimeStamp is stored as text, and CodeGesti is a column that is always bound, even
			// when its value is null.
			string sql = "INSERT INTO PatrimoineArticle (_id,TimeStamp,EtatEntite,ArticleId,Affecte,Inventorie,ArticleMagasinId, LibelleAffectationCourante, CodeGesti) values ($_id,$TimeStamp,$EtatEntite,$ArticleId,$Affecte,$Inventorie,$ArticleMagasinId, $LibelleAffectationCourante, $CodeGesti)";
			using (SQLiteTransaction transaction = connection.BeginTransaction())
			{
				using (SQLiteCommand myCommand = new SQLiteCommand(sql, connection))
				{
					myCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$ArticleId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$Affecte", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$Inventorie", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$ArticleMagasinId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$LibelleAffectationCourante", DbType.String));
					myCommand.Parameters.Add(new SQLiteParameter("$CodeGesti", DbType.String));

					// Labels are keyed by patrimoine Id; every article written below must have an
					// entry, otherwise the indexer throws KeyNotFoundException and the whole load
					// is rolled back.
					Dictionary<int, string> libellesAffectationsCourantes = m_patrimoineArticleService.GetLibellesAffectationsCourantes();

					foreach (Models.Patrimoine.Patrimoine patrimoine in patrimoines)
					{
						// Entries that are not PatrimoineArticle are skipped and produce no row,
						// so the table can hold fewer rows than the list has elements.
						if (patrimoine is PatrimoineArticle)
						{
							PatrimoineArticle patrimoineArticle = (patrimoine as PatrimoineArticle);
							myCommand.Parameters["$_id"].Value = patrimoineArticle.Id;
							// Produces a four-digit year, then month and day, a literal T, a
							// 24-hour time and three digits of milliseconds, with no time-zone
							// suffix.
							myCommand.Parameters["$TimeStamp"].Value = patrimoineArticle.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
							// Every row loaded here gets EtatEntite 0, whatever the source item's
							// state.
							myCommand.Parameters["$EtatEntite"].Value = 0;
							myCommand.Parameters["$ArticleId"].Value = patrimoineArticle.ArticleId;
							myCommand.Parameters["$Affecte"].Value = patrimoineArticle.Affecte;
							myCommand.Parameters["$Inventorie"].Value = patrimoineArticle.Inventorie;
							myCommand.Parameters["$ArticleMagasinId"].Value = patrimoineArticle.ArticleMagasinId;
							myCommand.Parameters["$LibelleAffectationCourante"].Value = (libellesAffectationsCourantes)[patrimoineArticle.Id];
							if (isAdministrateur && isCodeGestiActive)
							{
								// Searches codeGestis for the first value tied to this article's
								// Id; if several exist the first in list order wins, and if none
								// exists the code is null.
								if (codeGestis.FirstOrDefault(evc => evc.PatrimoineId == patrimoineArticle.Id) != null)
								{
									myCommand.Parameters["$CodeGesti"].Value = codeGestis.FirstOrDefault(evc => evc.PatrimoineId == patrimoineArticle.Id).ValeurTexte;
								}
								else
								{
									myCommand.Parameters["$CodeGesti"].Value = null;
								}
							}
							else
							{
								// When the user lacks the menu or the feature is off, every row
								// gets a null CodeGesti.
								myCommand.Parameters["$CodeGesti"].Value = null;
							}
							myCommand.ExecuteNonQuery();
						}

					}
					transaction.Commit();
				}
			}
			// Reached only after the commit, with the PatrimoineArticle identifier.
			LoadSynchronisation(connection, IdentifiantSynchro.PatrimoineArticle);
		}

		/// <summary>
		/// Fills ControlesHOM with control counters for the given HOM items; the list is passed
		/// whole to GetControlesCBByPatrimoineIds, which does the filtering.
		/// </summary>
		private void LoadControlesHOM(SQLiteConnection connection, List<Models.Patrimoine.Patrimoine> homs)
		{
			IQueryable<ControleCB> controleCB = m_controlesService.GetControlesCBByPatrimoineIds(homs);

			string sql = "INSERT INTO ControlesHOM (_id,ModeleControleId,PatrimoineId,NbControlesEffectues,NbOccurenceMaxi) values ($_id,$ModeleControleId,$PatrimoineId,$NbControlesEffectues,$NbOccurenceMaxi)";
			using (SQLiteTransaction transaction = connection.BeginTransaction())
			{
				using (SQLiteCommand myCommand = new SQLiteCommand(sql, connection))
				{
					myCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$ModeleControleId", DbType.Int32));

					myCommand.Parameters.Add(new SQLiteParameter("$PatrimoineId", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$NbControlesEffectues", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$NbOccurenceMaxi", DbType.Int32));

					// Each element is a ControleCB despite the loop variable's name; its five
					// fields map one-to-one onto the five columns with no null conversion.
					foreach (ControleCB patrimoineArticle in controleCB)
					{
						myCommand.Parameters["$_id"].Value = patrimoineArticle.Id;
						myCommand.Parameters["$ModeleControleId"].Value = patrimoineArticle.ModeleControleId;
						myCommand.Parameters["$PatrimoineId"].Value = patrimoineArticle.PatrimoineId;
						myCommand.Parameters["$NbControlesEffectues"].Value = patrimoineArticle.NbControlesEffectues;
						myCommand.Parameters["$NbOccurenceMaxi"].Value = patrimoineArticle.NbOccurenceMaxi;
						myCommand.ExecuteNonQuery();
					}
					transaction.Commit();
				}
			}
			// Reached only after the commit, with the ControlesHOM identifier.
			LoadSynchronisation(connection, IdentifiantSynchro.ControlesHOM);
		}

		/// <summary>
		/// Fills CauseRebut with every cause returned by Queries, with no filter applied.
		/// </summary>
		private void LoadCausesRebut(SQLiteConnection connection)
		{
			IQueryable<CauseRebut> rebuts = m_causeRebutService.Queries();

			string sql = "INSERT INTO CauseRebut (_id,Libelle) values ($_id,$Libelle)";
			using (SQLiteTransaction transaction = connection.BeginTransaction())
			{
				using (SQLiteCommand myCommand = new SQLiteCommand(sql, connection))
				{
					myCommand.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
					myCommand.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));

					foreach (CauseRebut cause in rebuts)
					{
						myCommand.Parameters["$_id"].Value = cause.Id;
						// Libelle is bound as it stands, with no empty-to-null conversion, unlike
						// the text columns in the other loaders.
						myCommand.Parameters["$Libelle"].Value = (cause.Libelle);
						myCommand.ExecuteNonQuery();
					}
					transaction.Commit();
				}
			}
			// Reached only after the commit, with the CauseRebut identifier.
			LoadSynchronisation(connection, IdentifiantSynchro.CauseRebut);
		}

	}
}
