/*
 * Fills a SQLite database, through the connection passed in, for the connected user. It calls this
 * partial class's Load* writers in a fixed order. Configuration and reference tables go first.
 * Next come interventions, work orders, tasks and repair orders fetched from the injected
 * services. Last come the vehicles, articles, assets, characteristics, controls, stock data and
 * fluid readings reached from those records. Id lists gathered early are reused by later steps, so
 * steps cannot be reordered freely. Oracle databases other than Oracle 12 load interventions and
 * attachments in separate batches rather than one merged list. Large intermediate collections are
 * cleared as soon as their rows are written.
 */
using Dalrozo.Data.Mappings;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Mappings.HOM;
using Dalrozo.Data.Mappings.Interventions;
using Dalrozo.Data.Mappings.Magasins;
using Dalrozo.Data.Mappings.ParcAuto;
using Dalrozo.Data.Mappings.Patrimoine;
using Dalrozo.Data.Mappings.Ressources;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Interventions;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.ParcAuto;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Entity;
using System.Data.SQLite;
using System.Linq;
using System.Linq.Expressions;
using System.Net.Http;
using System.Net.Http.Formatting;
using System.Web;
using System.Xml.Serialization;
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.DTOs.Patrimoine;
using Dalrozo.Data.DTOs.Interventions;
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Services.V2.Common;
using static Dalrozo.Data.Models.ParcAuto.Vehicule;

namespace Dalrozo.Data.Services.Commun
{
    public partial class DalrozoDbService : Service, IDalrozoDbService
    {
        /// <summary>
        /// Returns nothing; every result is a write through the Load* calls on the same connection.
        /// Intermediate lists (intervention ids, vehicle ids, asset ids, characteristic type ids)
        /// are shared by the later sections, so they must stay alive until their last use.
        /// </summary>
        private void LoadData(SQLiteConnection connection, Utilisateur connectedUser)
        {
            #region ListeTemp

            //Tmp
            List<BonDeTravaux> bonsTravaux;
            List<Tache> taches;
            List<Intervention> interventions;
            List<OrdreDeReparation> ordreDeReparations;

            #endregion

            #region Context

            #region Conf utilisateurs

            // connectedUser is dereferenced here, so a null user throws before any table is
            // written. Parameters are selected by the user's CodeTiers.
            LoadParametres(connection, connectedUser.CodeTiers);

            LoadMenus(connection);

            LoadConfigurationApplication(connection);

            LoadConfigurationUtilisateur(connection);

            #endregion

            #region Données d'intervention

            LoadActions(connection);

            LoadTypesActivite(connection);

            LoadNaturesActivite(connection);

            LoadProjets(connection);

            LoadNaturesDesTravaux(connection);

            LoadObjetsDesInterventions(connection);

            LoadTypesDHeure(connection);

            LoadHeuresSupplementaires(connection);

            LoadEtatsControles(connection);

            #endregion

            #region Éléments Déclaratifs

            // Kept in groupeElementsTmp rather than only passed on, because the fluids section at
            // the end filters this same list again for meter elements.
            var groupeElementsTmp = m_elementDeclaratifService.GetElementsDeclaratifs().ToList();
            LoadElementsDeclaratifs(connection, groupeElementsTmp);

            #endregion

            #region Caractéristiques
            LoadCategoriesCaracteristique(connection);

            LoadGroupesCaracteristique(connection);

            LoadCaracteristiqueListes(connection);

            // On a besoin des types de carac pour charger les valeurs par défauts 
            var caracteristiqueTypeIds = LoadCaracteristiques(connection);

            // caracteristiqueTypeIds, returned by LoadCaracteristiques, is held until the assets
            // section, where it restricts which equipment characteristic values are fetched.
            LoadCaracteristiqueValeurDefaut(connection);

            #endregion

            #region Champs et Listes diverses

            LoadPriorites(connection);

            LoadNaturesEquipement(connection);

            LoadEtatPatrimoines(connection);

            LoadTypesFrais(connection);

            #endregion

            #region Interventions

            interventions = m_interventionService.GetInterventionsFromServiceGestionnaireForSynchro();

            // These three lists of unfinished work orders, tasks and repair orders drive most
            // later sections: attachments, hours, vehicles, supplies, asset links and supply
            // requests.
            bonsTravaux = m_bonsDeTravauxService.GetBonsDeTravauxNonTerminesForSynchro();
            taches = m_tachesService.GetTachesNonTerminesForSynchro();
            ordreDeReparations = m_ordresDeReparationService.GetOrdresDeReparationNonTerminesForSynchro();

            List<int> interventionIds = interventions.Select(x => x.Id).ToList(); // Id seront utilisé leurs accès
            List<Intervention> intSansBt = null;

            var interventionsOfBt = bonsTravaux.Select(x => x.InterventionId).ToList();
            // Ids of interventions referenced by a work order but absent from the service's list.
            // Example: interventions {1,2}, work orders pointing to {2,3,3} gives {3}, since
            // Except also drops duplicates.
            List<int> btInterventionsId = interventionsOfBt.Except(interventionIds).ToList();

            // Outside older Oracle, the referenced interventions are grouped by Id so two work
            // orders sharing intervention 3 yield one entity. On older Oracle one entry per work
            // order is kept.
            if (!Context.IsOracle() || Context.IsOracle12())
                intSansBt = bonsTravaux.Where(x => btInterventionsId.Contains(x.InterventionId)).Select(x => x.Intervention).GroupBy(x => x.Id).Select(x => x.FirstOrDefault()).ToList();
            else
                intSansBt = bonsTravaux.Where(x => btInterventionsId.Contains(x.InterventionId)).Select(x => x.Intervention).ToList();

            #endregion

            LoadTiers(connection);

            #region PieceJointe
            
            if (!Context.IsOracle() || Context.IsOracle12())
            {
                
                // On this path the missing interventions are merged into the main list. One
                // LoadInterventions call and the later asset-link lookup (interventionsIds) then
                // cover both.
                interventions = interventions.Union(intSansBt).ToList();
                
                // Attachments of the four sources are combined with Union, which drops duplicates
                // using PieceJointe's default equality, and are written in one call.
                LoadPiecesJointes(connection, interventions.SelectMany(x => x.PiecesJointes).Union(bonsTravaux.SelectMany(x => x.PiecesJointes)).Union(taches.SelectMany(x => x.PiecesJointes)).Union(ordreDeReparations.SelectMany(x => x.PiecesJointes)).ToList());
                
                LoadInterventions(connection, interventions);
            }
            else
            {
                // Older Oracle path: each source is written separately, and intSansBt is never
                // merged into interventions. That is why the assets section adds intSansBt's links
                // explicitly.
                LoadPiecesJointes(connection, interventions.SelectMany(x => x.PiecesJointes).ToList());
                LoadPiecesJointes(connection, intSansBt.SelectMany(x => x.PiecesJointes).ToList());
                LoadPiecesJointes(connection, bonsTravaux.SelectMany(x => x.PiecesJointes).ToList());
                LoadPiecesJointes(connection, taches.SelectMany(x => x.PiecesJointes).ToList());
                LoadPiecesJointes(connection, ordreDeReparations.SelectMany(x => x.PiecesJointes).ToList());
                
                LoadInterventions(connection, interventions);
                LoadInterventions(connection, intSansBt);
            }

            #endregion

            LoadBonsDeTravaux(connection, bonsTravaux);

            LoadOrdresDeReparation(connection, ordreDeReparations);

            LoadTaches(connection, taches);


            #region Heures
            // Agent hours of work orders, tasks and repair orders are combined with Union and
            // passed as a deferred sequence.
            LoadHeuresAgent(connection, bonsTravaux.SelectMany(x => x.HeuresAgent).Union(taches.SelectMany(x => x.HeuresAgent)).Union(ordreDeReparations.SelectMany(x => x.HeuresAgent)));

            // Vehicle ids come from every vehicle-hour row plus each repair order's own
            // VehiculeId. The query stays deferred until Distinct().ToList() below.
            var iVehiculesAll = bonsTravaux.SelectMany(x => x.HeuresVehicule).Union(taches.SelectMany(x => x.HeuresVehicule)).Union(ordreDeReparations.SelectMany(x => x.HeuresVehicule)).Select(x => x.VehiculeId).Union(ordreDeReparations.Select(x => x.VehiculeId));
            #endregion

            #region Véhicules
            var vehiculesIds = iVehiculesAll.Distinct().ToList();
            // Adds the ids from GetVehiculesIds, so vehicles with no hours are loaded too.
            // vehiculesIds is reused later for characteristic values, controls and supply-request
            // filtering.
            vehiculesIds = vehiculesIds.Union(m_vehiculesService.GetVehiculesIds()).ToList();
            var vehicules = m_vehiculesService.GetVehiculesForDalrozoDb(vehiculesIds);
            LoadVehicules(connection, vehicules);

            // Vehicle hours are written after the vehicles they reference.
            LoadHeuresVehicule(connection, bonsTravaux.SelectMany(x => x.HeuresVehicule).Union(taches.SelectMany(x => x.HeuresVehicule)).Union(ordreDeReparations.SelectMany(x => x.HeuresVehicule)));

            #endregion

            LoadTauxDeTVA(connection);

            #region Articles
            var articlesTmp = m_articlesService.GetArticlesForMobile();
            LoadArticles(connection, articlesTmp);

            // Supplies are requested only for the ids of the unfinished work orders, repair orders
            // and tasks loaded above.
            var divF = m_diversFournituresService.GetDiversFournitureForSynchroDalrozoMobile(bonsTravaux.Select(x => x.Id).ToList(), ordreDeReparations.Select(x => x.Id).ToList(), taches.Select(x => x.Id).ToList());
            LoadDiversFournitures(connection, divF);

            #endregion

            #region Patrimoines

            // Empty or null SchemaName leaves the table unqualified. A schema "X" gives
            // "X.Intervention_Patrimoine" in the query below.
            var schema = !string.IsNullOrEmpty(Context.SchemaName) ? Context.SchemaName + "." : string.Empty;

            // Ids of intervention-asset links whose code_pa is null; they are removed from
            // interventionPatrimoines further down.
            var excludedIpaList = Context.Database.SqlQuery<int>("SELECT code_ipa FROM " + schema + "Intervention_Patrimoine WHERE code_pa IS NULL").ToList();

            //Patrimoine d'interventions
            var interventionsIds = interventions.Select(x => x.Id).ToList(); 
            // Links are collected from the intervention ids first, then from task and repair-order
            // ids.
            var interventionPatrimoines = GetInterventionPatrimoinesFromInterventionIds(interventionsIds);
            // On older Oracle, intSansBt was not merged into interventions, so its links must be
            // added here or they would be missing.
            if (Context.IsOracle() && !Context.IsOracle12())
            {
                interventionPatrimoines = interventionPatrimoines.Union(GetInterventionPatrimoinesFromInterventionIds(intSansBt.Select(x => x.Id).ToList())).ToList();
            }
            interventionPatrimoines = interventionPatrimoines.Union(GetInterventionPatrimoinesFromTacheIds(taches.Select(x => x.Id).ToList())).ToList();
            interventionPatrimoines = interventionPatrimoines.Union(GetInterventionPatrimoinesFromORVIds(ordreDeReparations.Select(x => x.Id).ToList())).ToList();
            // Drops the links listed in excludedIpaList. Only links with a PatrimoineId then yield
            // assets.
            interventionPatrimoines = interventionPatrimoines.Where(x => !excludedIpaList.Contains(x.Id)).ToList();

            //Patrimoine impliqué dans les interventions
            var patrimoines = GetPatrimoinesFromIds(interventionPatrimoines.Where(x => x.PatrimoineId.HasValue).Select(x => x.PatrimoineId).Where(x => x.HasValue).Select(x => x.Value).ToList());
            // The mobile projection carries the Autorise, Affiche and TypePatrimoine flags used to
            // filter characteristic values below.
            var patrimoinesMobiles = GetPatrimoineMobileFromPatrimoine(patrimoines);

            LoadPatrimoines(connection, patrimoinesMobiles);

            // Assets with a null PiecesJointes collection are skipped so SelectMany does not
            // throw.
            LoadPiecesJointes(connection, patrimoines.Where(x => x.PiecesJointes != null).SelectMany(x => x.PiecesJointes).ToList());
            
            // Asset ids are split by runtime type. equipements is reused for addresses and supply
            // requests, and elementsDeclaratifPatrimoine for fluid readings.
            var equipements = patrimoines.Where(x => x is Equipement).Select(x => x.Id).ToList();
            var elementsDeclaratifPatrimoine = patrimoines.Where(x => x is ElementDeclaratifPatrimoine).Select(x => x.Id).ToList();

            //Caracteristique des patrimoines impliqué dans des interventions
            var evc = GetEquipementValeurCaracteristiques(patrimoinesMobiles.Where(x => x.Autorise && (x.TypePatrimoine == (int)DalrozoPatrimoine.Type.Incendie || x.TypePatrimoine == (int)DalrozoPatrimoine.Type.Eclairage || x.TypePatrimoine == (int)DalrozoPatrimoine.Type.Immobilier)).Select(x => x.Id).Distinct().Union(vehiculesIds).ToList(), caracteristiqueTypeIds);
            
            // evc holds values for authorised fire, lighting and building assets plus every
            // vehicle id, filtered by the characteristic type ids kept earlier.
            LoadEquipementValeurCaracteristique(connection, evc);

            // Distinct non-null attachment ids referenced by the values. They are read with
            // AsNoTracking so the context does not track them.
            var listPJEQVCId = evc.Where(x => x.PieceJointeId != null).Select(x => x.PieceJointeId).Distinct().ToList();

            LoadPiecesJointes(connection, Set<PieceJointe>().AsNoTracking().Where(x => listPJEQVCId.Contains(x.Id)).ToList());

            var eqvcl = GetEquipementValeurCaracteristiqueListes(evc);
            LoadEquipementValeurCaracteristiqueListe(connection, eqvcl);

            var eqvcd = GetReleveCaracteristiquesFromEQVC(evc); 
            // Readings are derived from evc, and their list values are derived from these
            // readings.
            LoadEquipementReleveCaracteristique(connection, eqvcd);

            // tu le fais seulement pour les relevés
            var eqvclr = GetReleveCaracteristiqueListesFromReleve(eqvcd); 
            LoadEquipementValeurCaracteristiqueListeReleve(connection, eqvclr);
            
            // Array.Clear nulls the elements but keeps the array length.
            Array.Clear(eqvcd, 0, eqvcd.Length); //GC dispose
            Array.Clear(eqvclr, 0, eqvclr.Length);
            
            var equipementsMobiles = GetEquipementFromPatrimoine(equipements, evc);
            LoadEquipements(connection, equipementsMobiles);

            // evc is cleared only after GetEquipementFromPatrimoine has consumed it. Clearing it
            // earlier would pass null entries.
            Array.Clear(evc, 0, evc.Length);
            Array.Clear(equipementsMobiles, 0, equipementsMobiles.Length);

            // Only displayed declarative elements are given declarative element values.
            var eVC = GetElementValeurCaracteristiques(patrimoinesMobiles.Where(x => x.Affiche && x.TypePatrimoine == (int)TypePatrimoine.ElementDeclaratif).ToList());
            // eVC stays needed for attachments, list values and readings below, so it is cleared
            // only at the end of this region.
            LoadElementDeclaratifPatrimoineValeurCaracteristique(connection, eVC);
            
            // patrimoinesMobiles is no longer used after this point. The patrimoines array itself
            // is kept until after the stock section, which reads it.
            Array.Clear(patrimoinesMobiles, 0, patrimoinesMobiles.Length);

            // Recomputes the same ids as elementsDeclaratifPatrimoine and clears them after use.
            // elementsDeclaratifPatrimoine itself stays intact for the fluids section.
            var patrimoineElementDeclaratifIds = patrimoines.Where(x => x is ElementDeclaratifPatrimoine).Select(x => x.Id).ToList();
            LoadPatrimoineElementDeclaratif(connection, patrimoineElementDeclaratifIds);
            patrimoineElementDeclaratifIds.Clear();

            //Patrimoines piece jointe
            var listPJEQDVCId = eVC.Where(x => x.PieceJointeId != null).Select(x => x.PieceJointeId).Distinct().ToList();
            
            // Same pattern as for equipment values: distinct attachment ids from eVC, read without
            // tracking.
            var piecesJointesElements = Set<PieceJointe>().AsNoTracking().Where(x => listPJEQDVCId.Contains(x.Id)).ToList();
            LoadPiecesJointes(connection, piecesJointesElements);
            listPJEQDVCId.Clear();
            piecesJointesElements.Clear();

            var edvcl = GetElementValeurCaracteristiqueListes(eVC);
            LoadElementDeclaratifValeurCaracteristiqueListe(connection, edvcl);
            edvcl.Clear();

            var edvc = GetReleveCaracteristiquesFromEDVC(eVC);
            LoadElementReleveCaracteristique(connection, edvc);

            var edvclr = GetEDReleveCaracteristiqueListesFromReleve(edvc);
            LoadElementValeurCaracteristiqueListeReleve(connection, edvclr);

            eVC.Clear();
            edvc.Clear();
            edvclr.Clear();
            #endregion

            #region InterventionPatrimoines
            //InterventionPatrimoine
            LoadInterventionPatrimoines(connection, interventionPatrimoines);
            #endregion

            #region Références
            // Addresses are looked up for equipment ids only. The asset-address links are built
            // before adrs is cleared, so this order is required.
            var adrs = GetAdressesFromEqtIds(equipements);
            var pas = GetPatrimoineAdresseFromAds(adrs);

            LoadAdresses(connection, adrs);
            adrs.Clear();

            LoadPatrimoineAdresses(connection, pas);
            pas.Clear();
            #endregion

            #region Contrôles

            //ModeleCMobile
            var modeleControles = GetModeleControles();
            LoadModeleControles(connection, modeleControles);

            //PointVerificationMobile
            var pointsAVerifier = GetPointsAVerifier();
            LoadPointsAVerifier(connection, pointsAVerifier);
            
            // Controls cover both loaded assets and all vehicle ids; Distinct avoids repeats when
            // the two share an id.
            var controleIds = patrimoines.Select(x => x.Id).Union(vehiculesIds).Distinct().ToList();

            var controles = GetControles(controleIds);
            LoadControles(connection, controles);
            
            // Intervention controls come from the kept asset links and the control ids. Their
            // points to verify come from these results, so these calls must run in this order.
            var controleInterventions = GetInterventionControles(interventionPatrimoines, controleIds);
            LoadInterventionControles(connection, controleInterventions);

            var controleIntervControles = GetInterventionControlePointsAVerifier(controleInterventions);
            LoadInterventionControlePointsAVerifier(connection, controleIntervControles);
            #endregion

            #endregion

            #region Magasinier & Stock

            #region Menus Stock

            // The returned collection is keyed by integer right numbers and enumerates as
            // key/value pairs. The test below opens this section for a storekeeper with any
            // enabled right, or for any user whose menu ids contain 150018.
            var droitStockTrue = LoadMenusStock(connection);

            if ((IsConnectedUserMagasinier() && droitStockTrue.Select(x => x.Value).Any(x => x.Enabled))
                || m_utilisateurMenusService.GetMenuIds().Contains(150018))
            {
                #region Demandes de Fournitures
                //Magasins
                var magasins = m_magasinsService.GetMagasins();

                LoadMagasins(connection, magasins);

                // Can be true for a user who is not a storekeeper, in which case only stores and
                // supply requests are loaded.
                bool onLoadDemandeFourniture = m_utilisateurMenusService.GetMenuIds().Contains(150018);
                if (onLoadDemandeFourniture)
                {
                    // mettre une demande de fourniture dans ces 2 cas:
                    // demandeur est dans le service regie 
                    // bien ou Ordre de reparation ou bon de travaux appartient a un magasinier dalrozo mobile
                    List<int> servicesIds= m_tiersService.GetServicesForSynchro(RoleId.Magasinier).Select(x => x.Id).ToList() ;
                    // Deferred union of equipment and vehicle ids, used to accept service requests
                    // only for loaded assets.
                    var listPat = equipements.Union(vehiculesIds);
                    // A request is kept when it points to a loaded repair order, work order or
                    // store. It is also kept when it is service-ventilated from a storekeeper
                    // service and has no asset or a loaded one. Example: BonDeTravauxId 7 is kept
                    // when work order 7 is in bonsTravaux.
                    var demandeFournitures = m_demandeFournituresService.GetDemandesFournitureForSynchro().Where(df => (df.OrdreDeReparationId != null && ordreDeReparations.Select(or => or.Id).ToList().Contains((int)df.OrdreDeReparationId))
                    || (df.BonDeTravauxId != null && bonsTravaux.Select(bt => bt.Id).ToList().Contains((int)df.BonDeTravauxId))
                    || (df.MagasinId != null && magasins.Select(mag => mag.Id).ToList().Contains((int)df.MagasinId))
                    || (df.TypeVentil == TypeVentil.Service && df.TiersDemandeurId != null && servicesIds.Contains((int)df.TiersDemandeurId)
                        && (df.PatrimoineId == null || listPat.Contains((int)df.PatrimoineId))));
                    LoadDemandesFournitures(connection, demandeFournitures);

                    //DemandesFournituresLignes
                    var demandeFournituresLignes = m_demandeFournitureLignesService.GetDemandeFournitureLignesForSyncheo(demandeFournitures.Select(dfo => dfo.Id).ToList());
                    // Lines are fetched only for the ids of the requests kept above.
                    LoadDemandeFournitureLignes(connection, demandeFournituresLignes);

                    //Piece Jointe
                    LoadPiecesJointes(connection, demandeFournitures.SelectMany(x => x.PiecesJointes).ToList());
                } 
                #endregion

                #region Magasinier Menu
                // Storekeeper-only part. It needs both the storekeeper role and at least one
                // enabled stock right.
                if (IsConnectedUserMagasinier())
                {
                    if (droitStockTrue.Select(x => x.Value).Any(x => x.Enabled)) // Gestion de stock
                    {
                        // Only article assets already reached through intervention links are
                        // available here.
                        var ma = patrimoines.Where(x => x is PatrimoineArticle).ToList();
                        // Asset articles are written when any one of the listed rights is enabled.
                        if (droitStockTrue[12].Enabled
                            || droitStockTrue[15].Enabled
                            || droitStockTrue[20].Enabled
                            || droitStockTrue[24].Enabled
                            || droitStockTrue[28].Enabled
                            || droitStockTrue[9].Enabled
                            || droitStockTrue[08].Enabled
                            || droitStockTrue[06].Enabled
                            || droitStockTrue[07].Enabled
                            || droitStockTrue[16].Enabled
                            || droitStockTrue[27].Enabled
                            || droitStockTrue[26].Enabled
                            || droitStockTrue[25].Enabled
                            || droitStockTrue[29].Enabled
                            )
                        {
                            LoadPatrimoineArticles(connection, ma);
                        } 
                        #endregion

                        #region Contrôle HOM
                        // HOM controls use the same article assets.
                        if (droitStockTrue[25].Enabled || droitStockTrue[25].Enabled)
                            LoadControlesHOM(connection, ma);
                        #endregion

                        #region Préparations Stock
                        // Stock preparations are loaded for the stores fetched above.
                        if (droitStockTrue[21].Enabled)
                            LoadPreparationsStock(connection, magasins);
                        #endregion

                        // HOM preparations are also loaded for those stores, depending on right
                        // 14.
                        if (droitStockTrue[14].Enabled)
                            LoadPreparationsHOM(connection, magasins);

                        #region Causes Rebut
                        if (droitStockTrue[28].Enabled)
                            LoadCausesRebut(connection);
                        #endregion

                        #region Inventaire des Vehicules
                        // Vehicle inventories depend on menu id 520001, not on a stock right.
                        if (m_utilisateurMenusService.GetMenuIds().Contains(520001))
                        {
                            LoadInventairesVehicule(connection);
                        }
                        #endregion
                    }
                }
            }

            #endregion

            #endregion

            // Last use of patrimoines is the stock section. The fluids section relies on the
            // separate elementsDeclaratifPatrimoine id list.
            Array.Clear(patrimoines, 0, patrimoines.Length);

            #region Fluides

            // Fluid readings are loaded only when the user's menu ids contain 440006.
            if (m_utilisateurMenusService.GetMenuIds().Contains(440006))
            {
                // Picks declarative elements whose ModeleId is 21, 22 or 23 from the list fetched
                // at the start.
                List<int> listCompteursIds = groupeElementsTmp.Where(x => x is ElementDeclaratif
                    && (((ElementDeclaratif)x).ModeleId == 21 || ((ElementDeclaratif)x).ModeleId == 22 || ((ElementDeclaratif)x).ModeleId == 23))
                    .Select(x => x.Id).ToList();
                Context.Initialize(false);
                var patrimoineIds = m_patrmoineElementDeclaratifService.Queries().Where(x => listCompteursIds.Contains(x.ElementDeclaratifId)).Select(x => x.PatrimoineId).ToList();
                // Keeps only assets already loaded as declarative-element assets. Example: {4,5,9}
                // intersected with {5,9,12} gives {5,9}; Intersect also drops duplicates.
                patrimoineIds = patrimoineIds.Intersect(elementsDeclaratifPatrimoine).ToList();
                LoadRelevesFluide(connection, patrimoineIds);
            }

            #endregion
        }
    }
}
