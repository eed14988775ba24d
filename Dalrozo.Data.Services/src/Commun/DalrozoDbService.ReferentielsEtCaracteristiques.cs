/*
 * Copies reference data from service queries into tables on an open SQLite connection, one private
 * Load method per table. Each method opens a transaction, builds a single parameterized INSERT
 * whose typed parameters are declared once, reassigns the parameter values for each source entity,
 * executes the insert and commits. Most methods then call LoadSynchronisation with the matching
 * IdentifiantSynchro value once the transaction is done. LoadCaracteristiques also returns the ids
 * of characteristics that are active and whose category is active, and LoadElementsDeclaratifs
 * inserts a list its caller supplies instead of querying a service.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Patrimoine;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Diagnostics.Eventing.Reader;
using System.Linq;
using System.Runtime.InteropServices.ComTypes;

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService : Service, IDalrozoDbService
    {
        /// <summary>
        /// Copies every project returned by the project service into the Projet table, then records
        /// the Projets synchronisation entry.
        /// </summary>
        private void LoadProjets(SQLiteConnection connection)
        {
            // The rows are only read and copied out, so the query is made with AsNoTracking; no
            // other query in this file uses it.
            var query = m_projetService
                .Queries()
                .AsNoTracking();

            // All inserts share one transaction. If an insert throws before Commit, the using
            // block disposes the uncommitted transaction, so the table ends up with either all
            // rows or none. It also stops SQLite from committing each insert on its own.
            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO Projet (_id,Libelle,Numero,EtatTravaux) values ($_id,$Libelle,$Numero,$EtatTravaux)", connection))
            {
                // The parameters and their DbTypes are declared once, before the loop. Each row
                // then only overwrites the Value of each parameter, so one prepared command serves
                // every insert.
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$Numero", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$EtatTravaux", DbType.Int32));

                // The query runs here. If it yields no rows, an empty transaction is committed and
                // the synchronisation entry below is still recorded.
                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$Libelle"].Value = entity.Libelle;
                    command.Parameters["$Numero"].Value = entity.Numero;
                    command.Parameters["$EtatTravaux"].Value = entity.EtatTravaux;

                    // Each call inserts one row, and _id takes the source Id. A duplicate Id fails
                    // here if that column is a key in the target table.
                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            // Called after the using blocks close, so the synchronisation write is not part of the
            // insert transaction and happens only after the commit succeeds.
            LoadSynchronisation(connection, IdentifiantSynchro.Projets);
        }

        /// <summary>
        /// Copies natures of work into NaturesDesTravaux using the same transaction and
        /// reused-command pattern. Unlike the methods around it, it ends at the commit and makes no
        /// LoadSynchronisation call.
        /// </summary>
        private void LoadNaturesDesTravaux(SQLiteConnection connection)
        {
            var query = m_naturesDesTravauxService
                .Queries();

            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO NaturesDesTravaux (_id,Libelle) values ($_id,$Libelle)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));

                // Each entity supplies only Id and Libelle. Any other fields are not copied.
                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$Libelle"].Value = entity.Libelle;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
        }

        /// <summary>
        /// Copies intervention objects (Id and Libelle) into ObjetsDesInterventions, then records
        /// the ObjetsDesInterventions synchronisation entry.
        /// </summary>
        private void LoadObjetsDesInterventions(SQLiteConnection connection)
        {
            var query = m_objetDesInterventionsService.Queries();

            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO ObjetsDesInterventions (_id,Libelle) values ($_id,$Libelle)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));

                // The loop over the service query follows the same pattern as LoadProjets: one
                // ExecuteNonQuery per entity, all inside the single transaction.
                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$Libelle"].Value = entity.Libelle;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            LoadSynchronisation(connection, IdentifiantSynchro.ObjetsDesInterventions);
        }

        /// <summary>
        /// Copies hour types (Id and Libelle) into the TypesHeure table and records the TypesDHeure
        /// entry. The SQL table name and the synchronisation identifier are spelled differently.
        /// </summary>
        private void LoadTypesDHeure(SQLiteConnection connection)
        {
            var query = m_typeHeureService
                .Queries();

            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO TypesHeure (_id,Libelle) values ($_id,$Libelle)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));

                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$Libelle"].Value = entity.Libelle;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            LoadSynchronisation(connection, IdentifiantSynchro.TypesDHeure);
        }

        /// <summary>
        /// Copies overtime entries into HeuresSupplementaires, including their rate, then records
        /// the HeuresSupplementaires entry.
        /// </summary>
        private void LoadHeuresSupplementaires(SQLiteConnection connection)
        {
            var query = m_heuresSupplementairesService
                .Queries();

            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO HeuresSupplementaires (_id,Taux,Libelle) values ($_id,$Taux,$Libelle)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                // Taux is bound as Decimal, so the rate keeps its fractional part instead of being
                // forced to an integer like the id columns.
                command.Parameters.Add(new SQLiteParameter("$Taux", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));

                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$Taux"].Value = entity.Taux;
                    command.Parameters["$Libelle"].Value = entity.Libelle;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            LoadSynchronisation(connection, IdentifiantSynchro.HeuresSupplementaires);
        }

        /// <summary>
        /// Copies control states into EtatsControles, including the id of their state category,
        /// then records the EtatsControles entry.
        /// </summary>
        private void LoadEtatsControles(SQLiteConnection connection)
        {
            var query = m_etatsControlesService
                .Queries();

            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO EtatsControles (_id,Libelle,CategorieEtatsId) values ($_id,$Libelle,$CategorieEtatsId)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$CategorieEtatsId", DbType.Int32));

                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$Libelle"].Value = entity.Libelle;
                    // CategorieEtatsId is copied as-is. No check here confirms that the referenced
                    // category exists in the target database.
                    command.Parameters["$CategorieEtatsId"].Value = entity.CategorieEtatsId;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            LoadSynchronisation(connection, IdentifiantSynchro.EtatsControles);
        }

        /// <summary>
        /// Copies characteristic categories into CategoriesCaracteristique. The rows come from
        /// GetPatrimoineCategories instead of Queries, so only the categories that method returns
        /// are inserted.
        /// </summary>
        private void LoadCategoriesCaracteristique(SQLiteConnection connection)
        {
            var query = m_categoriesCaracteristiqueService
                .GetPatrimoineCategories();

            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO CategoriesCaracteristique (_id,Libelle,TypePatrimoine,Ordre,Actif)values ($_id,$Libelle,$TypePatrimoine,$Ordre,$Actif)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$TypePatrimoine", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Ordre", DbType.Int32));
                // Actif is bound as Int32. SQLite has no boolean column type, so the flag is
                // stored as an integer value.
                command.Parameters.Add(new SQLiteParameter("$Actif", DbType.Int32));

                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$Libelle"].Value = entity.Libelle;
                    command.Parameters["$TypePatrimoine"].Value = entity.TypePatrimoine;
                    command.Parameters["$Ordre"].Value = entity.Ordre;
                    command.Parameters["$Actif"].Value = entity.Actif;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            LoadSynchronisation(connection, IdentifiantSynchro.CategoriesCaracteristique);
        }

        /// <summary>
        /// Copies characteristic groups (id, category id, label and order) into
        /// GroupesCaracteristique, then records the GroupesCaracteristique entry.
        /// </summary>
        private void LoadGroupesCaracteristique(SQLiteConnection connection)
        {
            var query = m_groupesCaracteristiqueService.Queries();

            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO GroupesCaracteristique (_id,CategorieId,Libelle,Ordre)values ($_id,$CategorieId,$Libelle,$Ordre)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$CategorieId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$Ordre", DbType.Int32));

                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$CategorieId"].Value = entity.CategorieId;
                    command.Parameters["$Libelle"].Value = entity.Libelle;
                    command.Parameters["$Ordre"].Value = entity.Ordre;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            LoadSynchronisation(connection, IdentifiantSynchro.GroupesCaracteristique);
        }

        private void LoadCaracteristiqueListes(SQLiteConnection connection)
        {
            // The list entries are passed through GetFlattenedTree with ParentId as the parent
            // key, rather than inserted straight from the service query. The insert order is
            // whatever that method yields.
            var query = GetFlattenedTree(x => x.ParentId, m_caracteristiqueListesService.Queries());

            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO CaracteristiqueListes (_id,CaracteristiqueId,ParentId,Libelle)values ($_id,$CaracteristiqueId,$ParentId,$Libelle)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$CaracteristiqueId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$ParentId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));

                // Each flattened entry gives one row that keeps its ParentId, so the hierarchy can
                // be rebuilt from the table by following ParentId.
                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$CaracteristiqueId"].Value = entity.CaracteristiqueId;
                    command.Parameters["$ParentId"].Value = entity.ParentId;
                    command.Parameters["$Libelle"].Value = entity.Libelle;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            LoadSynchronisation(connection, IdentifiantSynchro.CaracteristiqueListes);
        }

        /// <summary>
        /// Inserts the characteristics from GetPatrimoineCharacteristiques into Caracteristiques
        /// and records their synchronisation entry. It then returns the ids of characteristics that
        /// are active and whose category is also active.
        /// </summary>
        private List<int> LoadCaracteristiques(SQLiteConnection connection)
        {
            var query = m_caracteristiquesService.GetPatrimoineCaracteristiques();

            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO Caracteristiques (_id,CaracteristiquePereId,CategorieId,TypeValeurCaracteristique,Libelle,Ordre,Identifiant,Unite,Obligatoire,ModeleCaracteristiqueId,Releve,Actif,GroupeId)values ($_id,$CaracteristiquePereId,$CategorieId,$TypeValeurCaracteristique,$Libelle,$Ordre,$Identifiant,$Unite,$Obligatoire,$ModeleCaracteristiqueId,$Releve,$Actif,$GroupeId)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$CaracteristiquePereId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$CategorieId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$TypeValeurCaracteristique", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$Ordre", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Identifiant", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Unite", DbType.String));
                // Obligatoire, Releve and Actif are bound with DbType.Decimal, while the category
                // Actif flag above uses Int32.
                command.Parameters.Add(new SQLiteParameter("$Obligatoire", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$ModeleCaracteristiqueId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Releve", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$Actif", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$GroupeId", DbType.Int32));

                // The source query is enumerated here for the inserts and again by the filter in
                // the return statement.
                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$CaracteristiquePereId"].Value = entity.CaracteristiquePereId;
                    command.Parameters["$CategorieId"].Value = entity.CategorieId;
                    command.Parameters["$TypeValeurCaracteristique"].Value = entity.TypeValeurCaracteristique;
                    command.Parameters["$Libelle"].Value = entity.Libelle;
                    command.Parameters["$Ordre"].Value = entity.Ordre;
                    command.Parameters["$Identifiant"].Value = entity.Identifiant;
                    command.Parameters["$Unite"].Value = entity.Unite;
                    command.Parameters["$Obligatoire"].Value = entity.Obligatoire;
                    command.Parameters["$ModeleCaracteristiqueId"].Value = entity.ModeleCaracteristiqueId;
                    command.Parameters["$Releve"].Value = entity.Releve;
                    command.Parameters["$Actif"].Value = entity.Actif;
                    command.Parameters["$GroupeId"].Value = entity.GroupeId;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            // Runs after the commit, before the active ids are computed.
            LoadSynchronisation(connection, IdentifiantSynchro.Caracteristiques);

            // Keeps a characteristic only when its own Actif and its category's Actif are both
            // true. For example, ids 4 (active, active category), 5 (inactive) and 6 (active,
            // inactive category) return just the list containing 4. Inactive rows are still
            // inserted above and are only excluded from the returned list.
            return query
                .Where(c => c.Actif && c.CategorieCaracteristique.Actif)
                .Select(c => c.Id)
                .ToList();
        }

        /// <summary>
        /// Copies default characteristic values into CaracteristiqueValeurDefaut, converting dates
        /// to text, then records the CaracteristiqueValeurDefaut entry.
        /// </summary>
        private void LoadCaracteristiqueValeurDefaut(SQLiteConnection connection)
        {
            var query = m_caracteristiqueValeurDefautService.GetPatrimoineCaracteristiqueValeursDefaut();

            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO CaracteristiqueValeurDefaut (_id,TimeStamp,EtatEntite,ElementDeclaratifId,CaracteristiqueId,CaracteristiqueListeId,ValeurNumerique,ValeurDate,ValeurTexte)values ($_id,$TimeStamp,$EtatEntite,$ElementDeclaratifId,$CaracteristiqueId,$CaracteristiqueListeId,$ValeurNumerique,$ValeurDate,$ValeurTexte)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$ElementDeclaratifId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$CaracteristiqueId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$CaracteristiqueListeId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$ValeurNumerique", DbType.Decimal));
                command.Parameters.Add(new SQLiteParameter("$ValeurDate", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$ValeurTexte", DbType.String));

                foreach (var entity in query)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    // TimeStamp is stored as text with the pattern year-month-day, a literal T,
                    // 24-hour hours, minutes, seconds and three digits of milliseconds. No time
                    // zone is part of the text.
                    command.Parameters["$TimeStamp"].Value = entity.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    // Every copied row gets EtatEntite 0, whatever the source entity holds.
                    command.Parameters["$EtatEntite"].Value = 0;
                    command.Parameters["$ElementDeclaratifId"].Value = entity.ElementDeclaratifId;
                    command.Parameters["$CaracteristiqueId"].Value = entity.CaracteristiqueId;
                    // A default value links a declarative element and a characteristic, and
                    // through CaracteristiqueListeId it can also link a list entry.
                    command.Parameters["$CaracteristiqueListeId"].Value = entity.CaracteristiqueListeId;
                    command.Parameters["$ValeurNumerique"].Value = entity.ValeurNumerique;
                    // ValeurDate is nullable. The null-conditional operator gives null when there
                    // is no date, and otherwise the same text format as TimeStamp.
                    command.Parameters["$ValeurDate"].Value = entity.ValeurDate?.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    // Numeric, date and text values are each written to their own column. This
                    // method does not check which of them is set for a given characteristic.
                    command.Parameters["$ValeurTexte"].Value = entity.ValeurTexte;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            LoadSynchronisation(connection, IdentifiantSynchro.CaracteristiqueValeurDefaut);
        }

        /// <summary>
        /// Inserts declarative elements supplied by the caller into ElementDeclaratif, then records
        /// the ElementDeclaratif entry. The list holds GroupeElements items, some of which are the
        /// ElementDeclaratif subtype.
        /// </summary>
        private void LoadElementsDeclaratifs(SQLiteConnection connection, List<GroupeElements> elements)
        {
            using (var transaction = connection.BeginTransaction())
            using (var command = new SQLiteCommand("INSERT INTO ElementDeclaratif (_id,TimeStamp,EtatEntite,Libelle,TypeElement,ModeleId,ParentId,TypePatrimoine,IconId) values ($_id,$TimeStamp,$EtatEntite,$Libelle,$TypeElement,$ModeleId,$ParentId,$TypePatrimoine,$IconId)", connection))
            {
                command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                command.Parameters.Add(new SQLiteParameter("$TypeElement", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$ModeleId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$ParentId", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$TypePatrimoine", DbType.Int32));
                command.Parameters.Add(new SQLiteParameter("$IconId", DbType.Int32));

                // The loop walks the caller's list in its given order. An empty list commits no
                // rows, and the synchronisation entry is still recorded.
                foreach (var entity in elements)
                {
                    command.Parameters["$_id"].Value = entity.Id;
                    command.Parameters["$TimeStamp"].Value = entity.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                    // As with default values, each inserted element starts with EtatEntite 0.
                    command.Parameters["$EtatEntite"].Value = 0;
                    command.Parameters["$Libelle"].Value = entity.Libelle;
                    // TypeElement is cast to short before it is bound to the Int32 parameter, so
                    // the stored value is the numeric value of the type.
                    command.Parameters["$TypeElement"].Value = (short)entity.TypeElement;
                    // Only the ElementDeclaratif subtype carries a ModeleId. For any other
                    // GroupeElements item the parameter is set to null explicitly, because
                    // parameters are reused across rows and a previous element's ModeleId would
                    // otherwise carry over.
                    if (entity is ElementDeclaratif elementDeclaratif)
                    {
                        command.Parameters["$ModeleId"].Value = elementDeclaratif.ModeleId;
                    }
                    else
                    {
                        command.Parameters["$ModeleId"].Value = null;
                    }
                    // ParentId, TypePatrimoine and IconId are read from the base GroupeElements,
                    // so every item in the list supplies them.
                    command.Parameters["$ParentId"].Value = entity.ParentId;
                    command.Parameters["$TypePatrimoine"].Value = entity.TypePatrimoine;
                    command.Parameters["$IconId"].Value = entity.IconId;

                    command.ExecuteNonQuery();
                }
                transaction.Commit();
            }
            // Recorded after the commit, outside the insert transaction, as in the other Load
            // methods.
            LoadSynchronisation(connection, IdentifiantSynchro.ElementDeclaratif);
        }
    }
}
