/*
 * Builds a user's stock rights for a mobile client and stores them in the MenusStock table, and
 * flattens parent-child entity sets into depth-first order. LoadMenusStock reads the user's menu
 * ids and actions. It turns them into a dictionary of rows keyed by id, writes every row inside
 * one transaction, then calls LoadSynchronisation for MenusStock and returns the same dictionary.
 * GetFlattenedTree is a lazy recursive iterator: it reads an entity set into memory once, then
 * yields each node followed by all of its descendants.
 */
using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Maintenance;
using Dalrozo.Data.Models.Magasins;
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
        /// Every if/else pair below adds the same ids on both branches. Each successful call
        /// therefore produces the same 32 entries: 18 literal ids and 14 TablesMobileEnum ids. Only
        /// the flags differ from user to user. A right is granted only when its menu id is present
        /// and a matching action exists. In every call here the first DroitStockMobile argument is
        /// true exactly when the entry is granted. The other three arguments are set only for the
        /// stock-state, series and related tables.
        /// </summary>
        private Dictionary<int, DroitStockMobile> LoadMenusStock(SQLiteConnection connection)
        {
            // Keys become MenusStock _id values. Dictionary.Add throws on a duplicate key, so the
            // literal ids and the enum values must all be distinct. Because nothing is written
            // until the dictionary is complete, a duplicate aborts the call before any insert.
            Dictionary<int, DroitStockMobile> dic = new Dictionary<int, DroitStockMobile>();

            // Materialised once so that the many Contains checks below run against an in-memory
            // list.
            List<int> menusIds = m_utilisateurMenusService.GetMenuIds().ToList();

            // Every right test below has the form FirstOrDefault(...) != null. That is an
            // existence check: an action counts only when both Fonction and TypeAction match and
            // Valeur1 is true.
            IQueryable<Models.Configuration.Action> actionsUtilisateur = m_actionsService.GetActionsUtilisateur();

            // Correspondance entre la table MenusStock et les actions

            //Droit d'accès aux bons de réceptions
            if (menusIds.Contains((int)Enums.FonctionEnum.MARCHANDISE_RECEPTION) &&
                actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.MARCHANDISE_RECEPTION && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
            {
                // Inside the reception gate (menu present plus consultation), id 1 depends on the
                // supplier-change action. RECEPTION_LOT also needs consultation actions on both
                // LOGISTIQUE_RECEPTION_CLIENT and LOGISTIQUE_MISE_EN_STOCK; those two checks do
                // not consult menu ids.
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.MARCHANDISE_RECEPTION && (int)x.TypeAction == (int)Enums.TypeActionEnum.MODIFICATION_FOURNISSEUR && x.Valeur1) != null)
                {
                    dic.Add(1, new DroitStockMobile(true, false, false, false)); //Réception
                    if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.LOGISTIQUE_RECEPTION_CLIENT && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                    {
                        if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.LOGISTIQUE_MISE_EN_STOCK && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                        {
                            dic.Add((int)Enums.TablesMobileEnum.RECEPTION_LOT, new DroitStockMobile(true, false, false, false)); //Mettre en stock
                        }
                        else
                        {
                            dic.Add((int)Enums.TablesMobileEnum.RECEPTION_LOT, new DroitStockMobile(false, false, false, false));
                        }
                    }
                    else
                    {
                        dic.Add((int)Enums.TablesMobileEnum.RECEPTION_LOT, new DroitStockMobile(false, false, false, false));
                    }
                        
                }
                else
                {
                    // Without the supplier-change action, both ids are still written, disabled, so
                    // the row set stays fixed.
                    dic.Add(1, new DroitStockMobile(false, false, false, false));
                    dic.Add((int)Enums.TablesMobileEnum.RECEPTION_LOT, new DroitStockMobile(false, false, false, false));
                }


                // One deletion action drives id 2, EVENTS_RECEPTION and RECEPTION_ARTICLE
                // together; the three always share the same flag.
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.MARCHANDISE_RECEPTION && (int)x.TypeAction == (int)Enums.TypeActionEnum.SUPPRESSION && x.Valeur1) != null)
                {
                    dic.Add(2, new DroitStockMobile(true, false, false, false)); // Suppression
                    dic.Add((int)Enums.TablesMobileEnum.EVENTS_RECEPTION, new DroitStockMobile(true, false, false, false));
                    dic.Add((int)(Enums.TablesMobileEnum.RECEPTION_ARTICLE), new DroitStockMobile(true, false, false, false));
                }
                else
                {
                    dic.Add(2, new DroitStockMobile(false, false, false, false));
                    dic.Add((int)Enums.TablesMobileEnum.EVENTS_RECEPTION, new DroitStockMobile(false, false, false, false));
                    dic.Add((int)(Enums.TablesMobileEnum.RECEPTION_ARTICLE), new DroitStockMobile(false, false, false, false));
                }
                
                // Id 3 follows the MODIFICATION_LIEU action on reception.
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.MARCHANDISE_RECEPTION && (int)x.TypeAction == (int)Enums.TypeActionEnum.MODIFICATION_LIEU && x.Valeur1) != null)
                {
                    dic.Add(3, new DroitStockMobile(true, false, false, false));
                }
                else
                {
                    dic.Add(3, new DroitStockMobile(false, false, false, false));
                }

                // Id 5 follows the MODIFICATION_COMMENTAIRE action on reception.
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.MARCHANDISE_RECEPTION && (int)x.TypeAction == (int)Enums.TypeActionEnum.MODIFICATION_COMMENTAIRE && x.Valeur1) != null)
                {
                    dic.Add(5, new DroitStockMobile(true, false, false, false));
                }
                else
                {
                    dic.Add(5, new DroitStockMobile(false, false, false, false));
                }

                // RECEPTION_ENTETE follows the MODIFICATION_DOMAINE action on reception.
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.MARCHANDISE_RECEPTION && (int)x.TypeAction == (int)Enums.TypeActionEnum.MODIFICATION_DOMAINE && x.Valeur1) != null)
                {
                    dic.Add((int)Enums.TablesMobileEnum.RECEPTION_ENTETE, new DroitStockMobile(true, false, false, false)); //Domaine
                }
                else
                {
                    dic.Add((int)Enums.TablesMobileEnum.RECEPTION_ENTETE, new DroitStockMobile(false, false, false, false));
                }

                // SERIES_RECEPTION and UNITES_RECEPTION have no action check of their own; passing
                // the reception gate is enough to enable them.
                dic.Add((int)Enums.TablesMobileEnum.SERIES_RECEPTION, new DroitStockMobile(true, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.UNITES_RECEPTION, new DroitStockMobile(true, false, false, false));
            }
            else
            {
                // Gate failed: the same ten reception ids written above are added here, all
                // disabled.
                dic.Add(1, new DroitStockMobile(false, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.RECEPTION_LOT, new DroitStockMobile(false, false, false, false));
                dic.Add(2, new DroitStockMobile(false, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.EVENTS_RECEPTION, new DroitStockMobile(false, false, false, false));
                dic.Add(3, new DroitStockMobile(false, false, false, false));
                dic.Add(5, new DroitStockMobile(false, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.RECEPTION_ENTETE, new DroitStockMobile(false, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.SERIES_RECEPTION, new DroitStockMobile(false, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.UNITES_RECEPTION, new DroitStockMobile(false, false, false, false));
                dic.Add((int)(Enums.TablesMobileEnum.RECEPTION_ARTICLE), new DroitStockMobile(false, false, false, false));
            }

            //Droit d'accès aux Inventaires Terrain
            if (menusIds.Contains((int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_RANGEES))
            {
                // Id 12 needs three things: the INVENTAIRE_TERRAIN_RANGEES menu, consultation on
                // INVENTAIRE_RANGEES, and an EXECUTION action on
                // INVENTAIRE_TERRAIN_RANGEES_EXECUTION. Missing any one of them leaves it
                // disabled.
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.INVENTAIRE_RANGEES && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                {
                    if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_RANGEES_EXECUTION && (int)x.TypeAction == (int)Enums.TypeActionEnum.EXECUTION && x.Valeur1) != null)
                    {
                        dic.Add(12, new DroitStockMobile(true, false, false, false)); // Executer
                    }
                    else
                    {
                        dic.Add(12, new DroitStockMobile(false, false, false, false));
                    }
                }
                else
                {
                    dic.Add(12, new DroitStockMobile(false, false, false, false));
                }
            }
            else
            {
                dic.Add(12, new DroitStockMobile(false, false, false, false));
            }

            // Id 28 needs the INVENTAIRE_TERRAIN_BALISE menu and a consultation action on
            // INVENTAIRE_TERRAIN_APPROVISIONNEMENT.
            if (menusIds.Contains((int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_BALISE))
            {
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_APPROVISIONNEMENT && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                {
                    dic.Add(28, new DroitStockMobile(true, false, false, false)); // balise
                }
                else
                {
                    dic.Add(28, new DroitStockMobile(false, false, false, false));
                }
            }
            else
            {
                dic.Add(28, new DroitStockMobile(false, false, false, false));
            }

            // Id 10 needs the INVENTAIRE_TERRAIN_APPROVISIONNEMENT menu and a consultation action
            // on INVENTAIRE_TERRAIN_HOROCODATEUR.
            if (menusIds.Contains((int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_APPROVISIONNEMENT))
            {
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_HOROCODATEUR && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                {
                    dic.Add(10, new DroitStockMobile(true, false, false, false)); //Approvisionement
                }
                else
                {
                    dic.Add(10, new DroitStockMobile(false, false, false, false));
                }
            }
            else
            {
                dic.Add(10, new DroitStockMobile(false, false, false, false));
            }

            // A single zone check drives ids 11, 32 and 31, so they are always enabled or disabled
            // together.
            if (menusIds.Contains((int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_ZONES))
            {
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_ZONES && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                {
                    dic.Add(11, new DroitStockMobile(true, false, false, false)); // donner un zone
                    dic.Add(32, new DroitStockMobile(true, false, false, false)); // barrer zone
                    dic.Add(31, new DroitStockMobile(true, false, false, false)); // Fermer zone
                }
                else
                {
                    dic.Add(11, new DroitStockMobile(false, false, false, false));
                    dic.Add(32, new DroitStockMobile(false, false, false, false));
                    dic.Add(31, new DroitStockMobile(false, false, false, false));
                }
            }
            else
            {
                dic.Add(11, new DroitStockMobile(false, false, false, false));
                dic.Add(32, new DroitStockMobile(false, false, false, false));
                dic.Add(31, new DroitStockMobile(false, false, false, false));
            }

            // Id 15 needs the INVENTAIRE_TERRAIN_PLAN menu and a consultation action on
            // INVENTAIRE_TERRAIN_RANGEES.
            if (menusIds.Contains((int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_PLAN))
            {
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_RANGEES && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                {
                    dic.Add(15, new DroitStockMobile(true, false, false, false)); //Importer plan
                }
                else
                {
                    dic.Add(15, new DroitStockMobile(false, false, false, false));
                }

            }
            else
            {
                dic.Add(15, new DroitStockMobile(false, false, false, false));
            }

            // Id 4 uses INVENTAIRE_TERRAIN for both the menu and the consultation action.
            if (menusIds.Contains((int)Enums.FonctionEnum.INVENTAIRE_TERRAIN))
            {
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.INVENTAIRE_TERRAIN && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                {
                    dic.Add(4, new DroitStockMobile(true, false, false, false)); // Valider avec modification obligatoire
                }
                else
                {
                    dic.Add(4, new DroitStockMobile(false, false, false, false));
                }
            }
            else
            {
                dic.Add(4, new DroitStockMobile(false, false, false, false));
            }

            // Id 29 needs the INVENTAIRE_TERRAIN_HOROCODATEUR menu and a consultation action on
            // INVENTAIRE_TERRAIN_HISTORIQUE.
            if (menusIds.Contains((int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_HOROCODATEUR))
            {
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.INVENTAIRE_TERRAIN_HISTORIQUE && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                {
                    dic.Add(29, new DroitStockMobile(true, false, false, false)); // Historique
                }
                else
                {
                    dic.Add(29, new DroitStockMobile(false, false, false, false));
                }
            }
            else
            {
                dic.Add(29, new DroitStockMobile(false, false, false, false));
            }

            //Droit d'accès aux Métrage
            if ( menusIds.Contains((int)Enums.FonctionEnum.METRAGE))
            {
                // Ids 20 and 24 share one METRAGE check and always carry the same flag.
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.METRAGE && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                {
                    dic.Add(20, new DroitStockMobile(true, false, false, false)); // Modifier la fiche
                    dic.Add(24, new DroitStockMobile(true, false, false, false)); // ne pas être affiché dans filtre
                }
                else
                {
                    dic.Add(20, new DroitStockMobile(false, false, false, false));
                    dic.Add(24, new DroitStockMobile(false, false, false, false));
                }
            }
            else
            {
                dic.Add(20, new DroitStockMobile(false, false, false, false));
                dic.Add(24, new DroitStockMobile(false, false, false, false));
            }

            // Id 23 uses METRAGE_SAISIE for both the menu and the action.
            if (menusIds.Contains((int)Enums.FonctionEnum.METRAGE_SAISIE))
            {
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.METRAGE_SAISIE && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                {
                    dic.Add(23, new DroitStockMobile(true, false, false, false)); // Modifier
                }
                else
                {
                    dic.Add(23, new DroitStockMobile(false, false, false, false));
                }
            }
            else
            {
                dic.Add(23, new DroitStockMobile(false, false, false, false));
            }

            if (menusIds.Contains((int)Enums.FonctionEnum.METRAGE_CLOTURE))
            {
                // Id 22 needs the METRAGE_CLOTURE menu and a consultation action on
                // METRAGE_CLOTURE_VALIDATION.
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.METRAGE_CLOTURE_VALIDATION && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null)
                {
                    dic.Add(22, new DroitStockMobile(true, false, false, false)); //Cloturer
                }
                else
                {
                    dic.Add(22, new DroitStockMobile(false, false, false, false));
                }
            }
            else
            {
                dic.Add(22, new DroitStockMobile(false, false, false, false));
            }

            //Droit d'accès à l'état des stocks
            bool habillementStock = menusIds.Contains((int)Enums.FonctionEnum.ETAT_STOCK_HABILLEMENT) && actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.STOCK_HABILLEMENT && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null;
            bool outillageStock = menusIds.Contains((int)Enums.FonctionEnum.ETAT_STOCK_OUTILLAGE) && actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.STOCK_OUTILLAGE && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null;
            bool materielStock = menusIds.Contains((int)Enums.FonctionEnum.ETAT_STOCK_MATERIEL) && actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.STOCK_MATERIEL && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null;

            // Each stock flag needs its ETAT_STOCK menu and consultation on the matching STOCK
            // function. The five stock-state tables are enabled when any one flag holds, and they
            // carry all three flags. Example: habillement only gives (true, true, false, false) on
            // all five rows.
            if (habillementStock || outillageStock || materielStock)
            {
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK, new DroitStockMobile(true, habillementStock, outillageStock, materielStock)); // Etat des stocks Article.
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_ENTETE, new DroitStockMobile(true, habillementStock, outillageStock, materielStock));  // Etat des stocks
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_UN, new DroitStockMobile(true, habillementStock, outillageStock, materielStock)); // Etat des stocks unité
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_PARAMS_UTILISATEURS, new DroitStockMobile(true, habillementStock, outillageStock, materielStock)); // Param etat des stocks
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_UNITE_MESURE, new DroitStockMobile(true, habillementStock, outillageStock, materielStock)); // Unités
            }
            else
            {
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK, new DroitStockMobile(false, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_ENTETE, new DroitStockMobile(false, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_UN, new DroitStockMobile(false, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_PARAMS_UTILISATEURS, new DroitStockMobile(false, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_UNITE_MESURE, new DroitStockMobile(false, false, false, false));
            }

            // Series rights per category: each needs a menu id and a consultation action on that
            // category's STOCK_SERIE function. ARTICLE_STOCK_SERIE below is enabled when at least
            // one of the three holds.
            bool habillementSerie = menusIds.Contains((int)Enums.FonctionEnum.STOCK_OUTILLAGE) && actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.STOCK_SERIE_HABILLEMENT && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null;
            bool outillageSerie = menusIds.Contains((int)Enums.FonctionEnum.STOCK_MATERIEL) && actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.STOCK_SERIE_OUTILLAGE && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null;
            bool materielSerie = menusIds.Contains((int)Enums.FonctionEnum.STOCK_SERIE_HABILLEMENT) && actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.STOCK_SERIE_MATERIEL && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null;

            if (habillementSerie || outillageSerie || materielSerie)
            {
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_SERIE, new DroitStockMobile(true, habillementSerie, outillageSerie, materielSerie));
            }
            else
            {
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_SERIE, new DroitStockMobile(false, false, false, false));
            }

            // Id 27 needs both the stock right and the series right for the same category.
            // Example: habillementStock, habillementSerie and outillageSerie true but
            // outillageStock false gives (true, true, false, false).
            if ((habillementStock && habillementSerie) || (outillageStock && outillageSerie) || (materielStock && materielSerie))
            {
                dic.Add(27, new DroitStockMobile(true, habillementStock && habillementSerie, outillageStock && outillageSerie, materielStock && materielSerie));
            }
            else
            {
                dic.Add(27, new DroitStockMobile(false, false, false, false));
            }

            // ECAILLE and REPERTOIRE need three things: the LOGISTIQUE_RECEPTION_CLIENT menu, a
            // consultation action on it, and at least one series flag. They copy the series flags,
            // not the stock flags.
            if (menusIds.Contains((int)Enums.FonctionEnum.LOGISTIQUE_RECEPTION_CLIENT))
            {
                if (actionsUtilisateur.FirstOrDefault(x => (int)x.Fonction == (int)Enums.FonctionEnum.LOGISTIQUE_RECEPTION_CLIENT && (int)x.TypeAction == (int)Enums.TypeActionEnum.CONSULTATION && x.Valeur1) != null &&
                    (habillementSerie || outillageSerie || materielSerie))
                {
                    dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_ECAILLE, new DroitStockMobile(true, habillementSerie, outillageSerie, materielSerie));
                    dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_REPERTOIRE, new DroitStockMobile(true, habillementSerie, outillageSerie, materielSerie));
                }
                else
                {
                    dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_ECAILLE, new DroitStockMobile(false, false, false, false));
                    dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_REPERTOIRE, new DroitStockMobile(false, false, false, false));
                }
            }
            else
            {
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_ECAILLE, new DroitStockMobile(false, false, false, false));
                dic.Add((int)Enums.TablesMobileEnum.ARTICLE_STOCK_REPERTOIRE, new DroitStockMobile(false, false, false, false));
            }

            // Uses SQLite named parameters with the $ prefix; the statement is executed once per
            // dictionary entry.
            string query = "INSERT INTO MenusStock (_id,Enabled,Habillement,Outillage,Materiel) values ($_id,$Enabled,$Habillement,$Outillage,$Materiel)";

            // All inserts share one transaction. If an insert throws, the using block ends without
            // Commit and disposing the uncommitted transaction discards the rows already written.
            using (SQLiteTransaction transaction = connection.BeginTransaction())
            {
                using (SQLiteCommand command = new SQLiteCommand(query, connection))
                {
                    // Parameters are created once and the command is reused; only their values
                    // change on each pass of the loop.
                    command.Parameters.Add(new SQLiteParameter("$_id", DbType.Int32));
                    command.Parameters.Add(new SQLiteParameter("$Enabled", DbType.Boolean));
                    command.Parameters.Add(new SQLiteParameter("$Habillement", DbType.Boolean));
                    command.Parameters.Add(new SQLiteParameter("$Outillage", DbType.Boolean));
                    command.Parameters.Add(new SQLiteParameter("$Materiel", DbType.Boolean));

                    foreach (KeyValuePair<int, DroitStockMobile> droit in dic)
                    {
                        // The dictionary key becomes the row _id, and the DroitStockMobile
                        // properties fill the four flag columns.
                        command.Parameters["$_id"].Value = droit.Key;
                        command.Parameters["$Enabled"].Value = droit.Value.Enabled;
                        command.Parameters["$Habillement"].Value = droit.Value.H;
                        command.Parameters["$Outillage"].Value = droit.Value.O;
                        command.Parameters["$Materiel"].Value = droit.Value.M;
                        command.ExecuteNonQuery();
                    }

                    // Commit happens only after every entry has been inserted, so the table
                    // receives either all rows or none.
                    transaction.Commit();
                }
            }

            // Runs after the commit, with the MenusStock identifier.
            LoadSynchronisation(connection, IdentifiantSynchro.MenusStock);

            // The caller receives the same dictionary that was written, so its rights match the
            // stored rows.
            return dic;
        }

        /// <summary>
        /// Returns entities in depth-first pre-order, starting from the items whose parent id
        /// equals parentId; null means roots. As an iterator method, nothing runs, not even the
        /// database read, until the result is enumerated. Example: A(Id 1, parent null), B(Id 2,
        /// parent 1), C(Id 3, parent null) yields A, B, C. Items whose parent chain never leads
        /// back to the starting parentId are not returned.
        /// </summary>
        private IEnumerable<E> GetFlattenedTree<E>(Func<E, int?> getParentId, IEnumerable<E> query = null, int? parentId = null)
            where E : Entity
        {
            // Only a top-level call normally passes null; the default is the whole set of E from
            // m_context.
            if (query == null)
            {
                query = m_context.Set<E>();
            }

            if (query is IQueryable<E>) // Important : for in-process LINQ providers such as Linq-to-Objects (in-memory), you need to evaluate the query up front or you are going to get the same exception due to re-entrancy.
            {
                // After ToList the recursive calls receive a List rather than an IQueryable, so
                // the set is read once and every later filter runs in memory.
                query = query.ToList();
            }

            // Lifted int? equality treats null == null as true, which is how a null parentId
            // selects the roots. Each call scans the whole list, so cost grows with the number of
            // nodes visited times the list size.
            foreach (E item in query.Where(x => getParentId(x) == parentId))
            {
                yield return item;

                // The current item's Id becomes the parentId for the next level down. The
                // recursive call shares the same in-memory list.
                IEnumerable<E> children = GetFlattenedTree(getParentId, query, item.Id);

                foreach (E child in children)
                {
                    // Descendants are yielded right after their parent and before the parent's
                    // next sibling.
                    yield return child;
                }
            }
        }
    }
}
