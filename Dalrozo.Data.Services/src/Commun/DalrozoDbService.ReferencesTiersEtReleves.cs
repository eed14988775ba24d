/*
 * Fills a local SQLite database, table by table, with reference data and readings taken from the
 * application's services: vehicle inventory lines, priorities, asset natures and states, fee
 * types, third parties and agents, fluid readings and counter readings. Each loader follows one
 * pattern. It fetches the rows, opens a transaction on the given connection, and prepares one
 * parameterised INSERT whose parameters are declared once. It then rebinds and executes that
 * INSERT for each row and commits. Most loaders then call LoadSynchronisation with an
 * IdentifiantSynchro value; because that call comes after the commit, an exception during a load
 * leaves the method before its table is recorded. The two reading loaders switch
 * Context.Initialize to false around their queries and back to true afterwards.
 */
#region Namespace Import
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using System.Linq;
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Mobilier;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Mobilier;
using Dalrozo.Data.Services.Patrimoine;
using Dalrozo.Data.Models.Carburants;
using Dalrozo.Data.Services.Carburants;
using Dalrozo.Data.Services.Fluides;
using Dalrozo.Data.Models.Fluides;
using System.ComponentModel;
using Dalrozo.Data.Services.Interventions;
#endregion

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService : Service, IDalrozoDbService
    {
        #region Méthodes privées
        /// <summary>
        /// Copies vehicle inventory lines into BonInventaireLigne, each with Checked reset to 0,
        /// then records the InventaireVehicule synchronisation.
        /// </summary>
        private void LoadInventairesVehicule(SQLiteConnection connection)
        {
            // Only lines for TypePatrimoine.Vehicule are requested here.
            var lignesInventaire = m_inventaireMobilierService.GetLignes(TypePatrimoine.Vehicule);
            string sql = "INSERT INTO BonInventaireLigne (_id,ArticleId,NumeroInventaire,PatrimoineIdOrigine,PatrimoineIdDestination,Qte, Checked) values ($_id,$ArticleId,$NumeroInventaire,$PatrimoineIdOrigine,$PatrimoineIdDestination,$Qte, $Checked)";
            // If any insert throws, the using block disposes the transaction without Commit, so
            // the rows already inserted in this loop are rolled back and LoadSynchronisation below
            // is never reached.
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sql, connection))
                {
                    // Parameters are declared once with their DbType and kept in locals below, and
                    // the loop only overwrites their values. Since every parameter is reassigned
                    // in every iteration, no value from a previous line carries over to the next.
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$ArticleId", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$NumeroInventaire", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$PatrimoineIdOrigine", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$PatrimoineIdDestination", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Qte", DbType.Decimal));
                    command.Parameters.Add(new SQLiteParameter("$Checked", DbType.Int32));

                    var _id = command.Parameters["$_id"];
                    var articleId = command.Parameters["$ArticleId"];
                    var numeroInventaire = command.Parameters["$NumeroInventaire"];
                    var patrimoineIdOrigine = command.Parameters["$PatrimoineIdOrigine"];
                    var patrimoineIdDestination = command.Parameters["$PatrimoineIdDestination"];
                    var qte = command.Parameters["$Qte"];
                    var etat = command.Parameters["$Checked"];

                    foreach (var ligne in lignesInventaire)
                    {
                        // The source Id becomes the local _id, so local rows keep the same keys as
                        // the data they were copied from.
                        _id.Value = ligne.Id;
                        articleId.Value = ligne.ArticleId;
                        numeroInventaire.Value = ligne.NumeroInventaire;
                        patrimoineIdOrigine.Value = ligne.PatrimoineIdOrigine;
                        patrimoineIdDestination.Value = ligne.PatrimoineIdDestination;
                        qte.Value = ligne.Quantite;
                        // Every line starts unchecked: Checked is written as 0 whatever the source
                        // line holds.
                        etat.Value = 0;

                        command.ExecuteNonQuery();
                    }
                    // A single commit after all rows makes the table load atomic: either all
                    // inventory lines land or none do.
                    transaction.Commit();
                }
            }
            // Only reached once the commit above has succeeded, since an exception leaves the
            // method before this call.
            LoadSynchronisation(connection, IdentifiantSynchro.InventaireVehicule);
        }

        /// <summary>
        /// Copies all priorities into Priorites with their label, type, description and colour, in
        /// one transaction.
        /// </summary>
        private void LoadPriorites(SQLiteConnection connection)
        {
            var priorites = m_prioritesService.Queries();
            string sql = "INSERT INTO Priorites (_id,Libelle,TypePriorite,Description,Couleur) values ($_id,$Libelle,$TypePriorite,$Description,$Couleur)";

            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$TypePriorite", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Description", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Couleur", DbType.Int32));

                    var _id = command.Parameters["$_id"];
                    var libelle = command.Parameters["$Libelle"];
                    var typePriorite = command.Parameters["$TypePriorite"];
                    var description = command.Parameters["$Description"];
                    var couleur = command.Parameters["$Couleur"];

                    foreach (var priorite in priorites)
                    {
                        _id.Value = priorite.Id;
                        libelle.Value = priorite.Libelle;
                        // The cast stores TypePriorite as its integer value, so the local column
                        // follows the numeric values behind that type.
                        typePriorite.Value = (int)priorite.TypePriorite;
                        description.Value = priorite.Description;
                        couleur.Value = priorite.Couleur;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
        }

        /// <summary>
        /// Copies asset natures into NaturesPatrimoine (id, asset type, full label), then records
        /// the NaturesPatrimoine synchronisation.
        /// </summary>
        private void LoadNaturesEquipement(SQLiteConnection connection)
        {
            var naturesEquipement = m_naturesPatrimoineService.Queries();
            string sql = "INSERT INTO NaturesPatrimoine (_id,TypePatrimoine,LibelleComplet) values ($_id,$TypePatrimoine,$LibelleComplet)";

            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TypePatrimoine", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$LibelleComplet", DbType.String));

                    var _id = command.Parameters["$_id"];
                    var typePatrimoine = command.Parameters["$TypePatrimoine"];
                    var libelleComplet = command.Parameters["$LibelleComplet"];

                    foreach (var nature in naturesEquipement)
                    {
                        _id.Value = nature.Id;
                        typePatrimoine.Value = nature.TypePatrimoine;
                        libelleComplet.Value = nature.LibelleComplet;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            LoadSynchronisation(connection, IdentifiantSynchro.NaturesPatrimoine);
        }

        /// <summary>
        /// Copies asset states into EtatsPatrimoine, then records the EtatsPatrimoine
        /// synchronisation.
        /// </summary>
        private void LoadEtatPatrimoines(SQLiteConnection connection)
        {
            var etatPatrimoines = m_etatsPatrimoinesService.Queries();
            string sql = "INSERT INTO EtatsPatrimoine (_id,TypePatrimoine,Libelle) values ($_id,$TypePatrimoine,$Libelle)";

            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TypePatrimoine", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));

                    var _id = command.Parameters["$_id"];
                    var typePatrimoine = command.Parameters["$TypePatrimoine"];
                    var libelle = command.Parameters["$Libelle"];

                    foreach (var etatPatrimoine in etatPatrimoines)
                    {
                        _id.Value = etatPatrimoine.Id;
                        // The local TypePatrimoine column is filled from MasqTypePatrimoine, so it
                        // holds whatever that property carries for the state.
                        typePatrimoine.Value = etatPatrimoine.MasqTypePatrimoine;
                        libelle.Value = etatPatrimoine.Libelle;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            LoadSynchronisation(connection, IdentifiantSynchro.EtatsPatrimoine);
        }

        /// <summary>
        /// Copies fee types into TypeFrais with their label and rate, then records the TypesFrais
        /// synchronisation.
        /// </summary>
        private void LoadTypesFrais(SQLiteConnection connection)
        {
            // AsNoTracking reads the rows without change tracking, as they are only copied out.
            // The filter drops every fee type whose Type is TypeFraisEnum.TempsTravail, so those
            // never reach the local table. The query is deferred and runs when the foreach below
            // enumerates it.
            var queryTypeFrais = m_typeFraisService.Queries().AsNoTracking().Where(tf => tf.Type != TypeFraisEnum.TempsTravail);
            string sql = "INSERT INTO TypeFrais (_id,Libelle,TauxFrais) values ($_id,$Libelle,$TauxFrais)";

            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$TauxFrais", DbType.Decimal));

                    var _id = command.Parameters["$_id"];
                    var libelle = command.Parameters["$Libelle"];
                    var tauxFrais = command.Parameters["$TauxFrais"];

                    foreach (var typeFrais in queryTypeFrais)
                    {
                        _id.Value = typeFrais.Id;
                        libelle.Value = typeFrais.Libelle;
                        tauxFrais.Value = typeFrais.TauxFrais;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            LoadSynchronisation(connection, IdentifiantSynchro.TypesFrais);
        }

        /// <summary>
        /// Copies the third parties the mobile app picks from, each once, with the lists it belongs
        /// to: executing workshops of work orders and of repair orders, requesting and managing
        /// services of interventions, as the connected user's rights restrict them (the lists of
        /// api/Tiers). Then copies the executing agents (api/AgentsExecutants) into TiersAgent. Each
        /// table is written in its own transaction and its synchronisation recorded after the commit.
        /// </summary>
        private void LoadTiers(SQLiteConnection connection)
        {
            // Each list is materialised with ToList because it is enumerated several times: once
            // in the Concat below and once per tier in the Any calls that set the flags.
            var ateliersExecutants = m_tiersService.GetAteliersExecutants().ToList();
            var ateliersExecutantsOR = m_tiersService.GetAteliersExecutantsOR().ToList();
            var servicesDemandeurs = m_tiersService.GetServicesDemandeursDInterventions().ToList();
            var servicesGestionnaires = m_tiersService.GetServicesGestionnairesDInterventions().ToList();
            // GroupBy on Id with First keeps one row per tier, the first met in the order
            // ateliers, ateliers OR, requesting services, managing services, so the same _id is
            // never inserted twice. For example, a tier with Id 7 in both ateliersExecutants and
            // servicesDemandeurs yields one row with AtelierExecutant and ServiceDemandeur true
            // and the two other flags false.
            var tiers = ateliersExecutants.Concat(ateliersExecutantsOR).Concat(servicesDemandeurs).Concat(servicesGestionnaires)
                .GroupBy(t => t.Id).Select(g => g.First()).ToList();
            string sql = "INSERT INTO Tiers (_id,TimeStamp,EtatEntite,Type,Numero,Nom,Prenom,AtelierExecutant,AtelierExecutantOR,ServiceDemandeur,ServiceGestionnaire) values ($_id,$TimeStamp,$EtatEntite,$Type,$Numero,$Nom,$Prenom,$AtelierExecutant,$AtelierExecutantOR,$ServiceDemandeur,$ServiceGestionnaire)";

            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Type", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Numero", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Nom", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Prenom", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$AtelierExecutant", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$AtelierExecutantOR", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$ServiceDemandeur", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$ServiceGestionnaire", DbType.Int32));

                    foreach (var t in tiers)
                    {
                        // Parameters are looked up by name on each row instead of being cached in
                        // locals; the result is the same, since every parameter is assigned for
                        // every tier.
                        command.Parameters["$_id"].Value = t.Id;
                        // TimeStamp is stored as text with milliseconds in the fixed pattern
                        // yyyy-MM-ddTHH:mm:ss.fff, so with four-digit years the values sort in
                        // time order as plain strings.
                        command.Parameters["$TimeStamp"].Value = t.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        // EtatEntite is written as 0 for every row loaded here.
                        command.Parameters["$EtatEntite"].Value = 0;
                        command.Parameters["$Type"].Value = (int)t.Type;
                        command.Parameters["$Numero"].Value = t.Numero;
                        command.Parameters["$Nom"].Value = t.Nom;
                        command.Parameters["$Prenom"].Value = t.Prenom;
                        // Each flag scans one of the four source lists for this Id, so a tier is
                        // flagged for every list it appears in, not only the one it was kept from.
                        // The boolean is bound through a parameter declared Int32. Each scan is
                        // linear, so the work grows with the number of tiers times the list
                        // lengths.
                        command.Parameters["$AtelierExecutant"].Value = ateliersExecutants.Any(x => x.Id == t.Id);
                        command.Parameters["$AtelierExecutantOR"].Value = ateliersExecutantsOR.Any(x => x.Id == t.Id);
                        command.Parameters["$ServiceDemandeur"].Value = servicesDemandeurs.Any(x => x.Id == t.Id);
                        command.Parameters["$ServiceGestionnaire"].Value = servicesGestionnaires.Any(x => x.Id == t.Id);

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            // Tiers is recorded as synchronised before the agents are loaded, so a failure in the
            // agent part leaves Tiers recorded while TiersAgent is not.
            LoadSynchronisation(connection, IdentifiantSynchro.Tiers);

            // Agents go to their own table in a second, separate transaction and are not merged
            // with the tiers above.
            var agents = m_agentsService.GetAgentsExecutants(null).ToList();
            string sqlAgent = "INSERT INTO TiersAgent (_id,TimeStamp,EtatEntite,Numero,Nom,Prenom,TauxHoraire,QualificationId) values ($_id,$TimeStamp,$EtatEntite,$Numero,$Nom,$Prenom,$TauxHoraire,$QualificationId)";

            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sqlAgent, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Numero", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Nom", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Prenom", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$TauxHoraire", DbType.Decimal));
                    command.Parameters.Add(new SQLiteParameter("$QualificationId", DbType.Int32));

                    foreach (var agent in agents)
                    {
                        command.Parameters["$_id"].Value = agent.Id;
                        // Same text pattern as the tiers' TimeStamp, so both tables store their
                        // timestamps the same way.
                        command.Parameters["$TimeStamp"].Value = agent.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        command.Parameters["$EtatEntite"].Value = 0;
                        command.Parameters["$Numero"].Value = agent.Numero;
                        command.Parameters["$Nom"].Value = agent.Nom;
                        command.Parameters["$Prenom"].Value = agent.Prenom;
                        // TauxHoraire goes through a Decimal parameter, and QualificationId is
                        // copied as is.
                        command.Parameters["$TauxHoraire"].Value = agent.TauxHoraire;
                        command.Parameters["$QualificationId"].Value = agent.QualificationId;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            LoadSynchronisation(connection, IdentifiantSynchro.TiersAgent);
        }

        /// <summary>
        /// Copies fluid data into four tables: tariff natures, consumption types, readings for the
        /// given asset ids, then the consumption breakdown lines of those readings. Each table gets
        /// its own transaction, and one RelevesFluide synchronisation is recorded at the end.
        /// pedIds keeps only readings whose PDCPatrimoineId it contains; an empty list yields no
        /// readings and therefore no breakdown lines.
        /// </summary>
        private void LoadRelevesFluide(SQLiteConnection connection, List<int> pedIds)
        {
            // Context.Initialize is set to false before any query is built and set back to true
            // after the last commit.
            Context.Initialize(false);
            
            var ffTarifications = m_ffTartificationNatureService.GetFFTarificationNature();
            // Only consumption types with FReleveAutorise set are copied.
            var ffConsoTypes = m_ffConsommationTypeService.GetFFConsommationType().Where(x => x.FReleveAutorise);
            var ffReleves = m_ffReleveSerice.GetFFReleves().Where(x => pedIds.Contains(x.PDCPatrimoineId));
            // The reading ids are materialised once, so the breakdown filter below tests
            // membership against a fixed list.
            var releveIds = ffReleves.Select(x => x.Id).ToList();
            // The null check must come before the cast. A breakdown line with no FFReleveId is
            // then excluded instead of throwing when (int) is applied to it.
            var ffVentilConsos = m_ffVentilConsoService.GetFFVentilConso().Where(x => x.FFReleveId != null && releveIds.Contains((int)x.FFReleveId));

            string sqlNatureTarification = "INSERT INTO FFNatureTarification (_id,TypeTarificationCaracteristiqueListeId,Libelle,Valide) values ($_id,$TypeTarificationCaracteristiqueListeId,$Libelle,$Valide)";
            string sqlConsoType = "INSERT INTO FFConsommationType (_id,FFNatureTarificationId,Libelle,UniteDeConsommation,Ordre,Valide) values ($_id,$FFNatureTarificationId,$Libelle,$UniteDeConsommation,$Ordre,$Valide)";
            string sqlReleve = "INSERT INTO FFReleve (_id,TimeStamp,EtatEntite,Numero,PDCPatrimoineId,DateReleve,Contact,Observations) values ($_id,$TimeStamp,$EtatEntite,$Numero,$PDCPatrimoineId,$DateReleve,$Contact,$Observations)";
            string sqlVentilConso = "INSERT INTO FFVentilConso (_id,TimeStamp,EtatEntite,FFReleveId,FFConsommationTypeId,LibelleTypeConso,IndexFin) values ($_id,$TimeStamp,$EtatEntite,$FFReleveId,$FFConsommationTypeId,$LibelleTypeConso,$IndexFin)";

            #region FFNatureTarification
            // Tariff natures are written first. Consumption types, which point to them through
            // FFNatureTarificationId, come next, then readings. Breakdown lines, which point to
            // readings and consumption types, come last. This order keeps referenced rows ahead of
            // the rows that reference them.
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sqlNatureTarification, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TypeTarificationCaracteristiqueListeId", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Valide", DbType.Int32));

                    var _id = command.Parameters["$_id"];
                    var typeTarificationCaracteristiqueListeId = command.Parameters["$TypeTarificationCaracteristiqueListeId"];
                    var libelle = command.Parameters["$Libelle"];
                    var valide = command.Parameters["$Valide"];

                    // All tariff natures are copied with no filter; Valide is copied as a column
                    // rather than used to select rows.
                    foreach (var natTarif in ffTarifications)
                    {
                        _id.Value = natTarif.Id;
                        typeTarificationCaracteristiqueListeId.Value = natTarif.TypeTarificationCaracteristiqueListeId;
                        libelle.Value = natTarif.Libelle;
                        valide.Value = natTarif.Valide;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            #endregion

            #region FFConsommationType
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sqlConsoType, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$FFNatureTarificationId", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Libelle", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$UniteDeConsommation", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Ordre", DbType.Int16));
                    command.Parameters.Add(new SQLiteParameter("$Valide", DbType.Int32));

                    var _id = command.Parameters["$_id"];
                    var ffNatureTarificationId = command.Parameters["$FFNatureTarificationId"];
                    var libelle = command.Parameters["$Libelle"];
                    var uniteConso = command.Parameters["$UniteDeConsommation"];
                    var ordre = command.Parameters["$Ordre"];
                    var valide = command.Parameters["$Valide"];

                    foreach (var consoType in ffConsoTypes)
                    {
                        _id.Value = consoType.Id;
                        // The model property FFTarificationNatureId feeds the local column
                        // FFNatureTarificationId, whose words come in a different order.
                        ffNatureTarificationId.Value = consoType.FFTarificationNatureId;
                        libelle.Value = consoType.Libelle;
                        // An empty unit is written as null rather than an empty string, so the
                        // local column holds either null or a non-empty unit.
                        uniteConso.Value = string.IsNullOrEmpty(consoType.UniteDeConsommation) ? null : consoType.UniteDeConsommation;
                        // Ordre goes through the only parameter in this file declared as Int16.
                        ordre.Value = consoType.Ordre;
                        valide.Value = consoType.Valide;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            #endregion

            #region FFReleve
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sqlReleve, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Numero", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$PDCPatrimoineId", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$DateReleve", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Contact", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$Observations", DbType.String));

                    var _id = command.Parameters["$_id"];
                    var timeStamp = command.Parameters["$TimeStamp"];
                    var etatEntite = command.Parameters["$EtatEntite"];
                    var numero = command.Parameters["$Numero"];
                    var pdcPatrimoineId = command.Parameters["$PDCPatrimoineId"];
                    var dateReleve = command.Parameters["$DateReleve"];
                    var contact = command.Parameters["$Contact"];
                    var observations = command.Parameters["$Observations"];

                    // ffReleves is enumerated again here after being used to build releveIds, so
                    // the filtered readings are read a second time.
                    foreach (var releve in ffReleves)
                    {
                        _id.Value = releve.Id;
                        timeStamp.Value = releve.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        etatEntite.Value = 0;
                        numero.Value = releve.Numero;
                        pdcPatrimoineId.Value = releve.PDCPatrimoineId;
                        // DateReleve uses the same text pattern as TimeStamp, so both dates of a
                        // reading sort and compare the same way locally.
                        dateReleve.Value = releve.DateReleve.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        // Empty contact and observation texts become null, as the unit of
                        // consumption types does above.
                        contact.Value = string.IsNullOrEmpty(releve.Contact) ? null : releve.Contact;
                        observations.Value = string.IsNullOrEmpty(releve.Observations) ? null : releve.Observations;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            #endregion

            #region FFVentilConso
            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sqlVentilConso, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$FFReleveId", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$FFConsommationTypeId", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$LibelleTypeConso", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$IndexFin", DbType.Decimal));

                    var _id = command.Parameters["$_id"];
                    var timeStamp = command.Parameters["$TimeStamp"];
                    var etatEntite = command.Parameters["$EtatEntite"];
                    var ffReleveId = command.Parameters["$FFReleveId"];
                    var ffConsommationTypeId = command.Parameters["$FFConsommationTypeId"];
                    var libelleTypeConso = command.Parameters["$LibelleTypeConso"];
                    var indexFin = command.Parameters["$IndexFin"];

                    foreach (var ventilConso in ffVentilConsos)
                    {
                        _id.Value = ventilConso.Id;
                        timeStamp.Value = ventilConso.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        etatEntite.Value = 0;
                        // The cast cannot fail here because the query above already dropped
                        // breakdown lines with a null FFReleveId.
                        ffReleveId.Value = (int)ventilConso.FFReleveId;
                        ffConsommationTypeId.Value = ventilConso.FFConsommationTypeId;
                        libelleTypeConso.Value = ventilConso.LibelleTypeConso;
                        indexFin.Value = ventilConso.IndexFin;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }
            #endregion

            // Reached only after all four commits; the single synchronisation below then covers
            // the four tables together.
            Context.Initialize(true);

            LoadSynchronisation(connection, IdentifiantSynchro.RelevesFluide);
        }

        /// <summary>
        /// Copies counter readings for the given vehicle ids into ReleveCompteur, then records the
        /// RelevesCompteur synchronisation. The same Context.Initialize(false) and (true) calls as
        /// in the fluid loader surround the work.
        /// </summary>
        private void LoadRelevesCompteur(SQLiteConnection connection, List<int> vehiculeIds)
        {
            Context.Initialize(false);

            // The vehicle ids are passed by name to the service's vehiculesIds argument, and the
            // service does the filtering.
            var relevesCompteur = m_SPCPriseService.GetRelevesCompteur(vehiculesIds: vehiculeIds);
            string sql = "INSERT INTO ReleveCompteur (_id,TimeStamp,EtatEntite,NumeroPrise,PetrolierId,DatePrise,PatrimoineId,Compteur,Observations) values ($_id,$TimeStamp,$EtatEntite,$NumeroPrise,$PetrolierId,$DatePrise,$PatrimoineId,$Compteur,$Observations)";

            using (var transaction = connection.BeginTransaction())
            {
                using (var command = new SQLiteCommand(sql, connection))
                {
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$TimeStamp", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$EtatEntite", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$NumeroPrise", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$PetrolierId", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$DatePrise", DbType.String));
                    command.Parameters.Add(new SQLiteParameter("$PatrimoineId", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Compteur", DbType.Decimal));
                    command.Parameters.Add(new SQLiteParameter("$Observations", DbType.String));

                    var _id = command.Parameters["$_id"];
                    var timeStamp = command.Parameters["$TimeStamp"];
                    var etatEntite = command.Parameters["$EtatEntite"];
                    var numeroPrise = command.Parameters["$NumeroPrise"];
                    var petrolierId = command.Parameters["$PetrolierId"];
                    var datePrise = command.Parameters["$DatePrise"];
                    var patrimoineId = command.Parameters["$PatrimoineId"];
                    var compteur = command.Parameters["$Compteur"];
                    var observations = command.Parameters["$Observations"];

                    foreach (var releve in relevesCompteur)
                    {
                        _id.Value = releve.Id;
                        timeStamp.Value = releve.TimeStamp.ToString("yyyy-MM-ddTHH:mm:ss.fff");
                        // EtatEntite is written as 0 here too, as in every loader that has that
                        // column.
                        etatEntite.Value = 0;
                        numeroPrise.Value = releve.NumeroPrise;
                        petrolierId.Value = releve.PetrolierId;
                        // DatePrise is bound as it comes, without the explicit text pattern
                        // applied to TimeStamp just above.
                        datePrise.Value = releve.DatePrise;
                        // PatrimoineId is read through .Value, so every reading returned must
                        // carry one. A null PatrimoineId throws InvalidOperationException before
                        // the commit, which rolls back the whole table load.
                        patrimoineId.Value = releve.PatrimoineId.Value;
                        // A missing counter value is written as 0. A reading with Compteur null is
                        // stored with 0, while one with 12500.5 keeps 12500.5.
                        compteur.Value = releve.Compteur.HasValue ? releve.Compteur : default(decimal);
                        observations.Value = releve.Observations;

                        command.ExecuteNonQuery();
                    }
                    transaction.Commit();
                }
            }

            // Set back to true only after the commit, before the synchronisation is recorded.
            Context.Initialize(true);

            LoadSynchronisation(connection, IdentifiantSynchro.RelevesCompteur);
        }
        #endregion
    }
}
