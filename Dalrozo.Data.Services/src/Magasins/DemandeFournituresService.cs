using Dalrozo.Data.Models;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Services.Interventions;
using System;
using System.Data.Entity;
using System.Linq;
using System.Linq.Expressions;

namespace Dalrozo.Data.Services.Magasins
{
    /// <summary>
    /// Service de gestion des demandes de fournitures.  
    /// Le service hérite du service <see cref="BonFacturableService{TEntity}"/> permettant d'obtenir ainsi toutes les fonctionnalités communes Facturable/intervention en plus des fonctionnalités spécifique( <see cref="IDemandeFournituresService"/>).
    /// <see cref="ServiceBase{TEntity}" />
    /// <see cref="IDemandeFournituresService" />
    /// </summary>
    public class DemandeFournituresService : BonFacturableService<DemandeFourniture>, IDemandeFournituresService
    {
        /// <summary>
        /// The configuration services supply the defaults that OnAdded applies when a demand is
        /// created.
        /// </summary>
        public DemandeFournituresService(IDbContext dbContext,
            IConfigurationApplicationService configurationApplicationService, IConfigurationUtilisateurService configUtilisateurService, IUtilisateursService utilisateursService) : base(dbContext)
        {
            this.ConfigApplicationService = configurationApplicationService;
            this.ConfigUtilisateurService = configUtilisateurService;
            this.UtilisateursService = utilisateursService;
        }

        /// <summary>
        /// Service Utilisateur.
        /// </summary>
        public IUtilisateursService UtilisateursService { get; private set; }

        /// <summary>
        /// Service de configuration application.
        /// </summary>
        private IConfigurationApplicationService ConfigApplicationService { get; set; }

        /// <summary>
        /// Service de configuration utilisateur.
        /// </summary>
        private IConfigurationUtilisateurService ConfigUtilisateurService { get; set; }


        #region ParamConfigApplication


        /// <summary>
        /// Configuration application face au service : Facturation > Défaut Main d'oeuvre.
        /// </summary>
        public ParametreConfigApplication FacturationMainOeuvreValeurDefautParametre => ParametreConfigApplication.FacturationMainOeuvreValeurDefaut;

        /// <summary>
        /// Configuration application face au service : Facturation > Bon de sortie.
        /// </summary>
        public ParametreConfigApplication FacturationBSDefautParametre => ParametreConfigApplication.FacturationBSDefaut;

        /// <summary>
        /// Configuration application face au service : Facturation > Défaut Fourniture.
        /// </summary>
        public ParametreConfigApplication FacturationDFDefautParametre => ParametreConfigApplication.FacturationDFDefaut;

        /// <summary>
        /// Configuration application face au service : Facturation > Prestations véhicules : Prestation véhicule (HV).
        /// </summary>
        public ParametreConfigApplication FacturationVehiculeValeurDefautParametre => ParametreConfigApplication.FacturationVehiculeValeurDefaut;

        /// <summary>
        /// Configuration application face au service : Facturation > Prestations véhicules : Livraison à la Cde (LivCde).
        /// </summary>
        public ParametreConfigApplication FacturationLivraisonARValeurDefautParametre => ParametreConfigApplication.FacturationLivraisonARValeurDefaut;

        /// <summary>
        /// Configuration application face au service : Facturation > Prestations véhicules : Livraison au pied de l'engin (LivBPE).
        /// </summary>
        public ParametreConfigApplication FacturationLivraisonPEValeurDefautParametre => ParametreConfigApplication.FacturationLivraisonPEValeurDefaut;

        /// <summary>
        /// Configuration application face au service : Facturation > Prestations véhicules : Prêt (PR).
        /// </summary>
        public ParametreConfigApplication FacturationPretValeurDefautParametre => ParametreConfigApplication.FacturationPretValeurDefaut;
        #region Service

        /// <summary>
        /// Configuration application face au service : Forcer l'association à un service gestionnaire.
        /// </summary>
        public ParametreConfigApplication ServiceGestionnaireObligatoireSurDemandefourniture => ParametreConfigApplication.ServiceGestionnaireObligatoireSurDemandefourniture;
        #endregion
        #endregion
        #region ParamConfigutilisateur



        /// <summary>
        /// Configuration utilisateur face au service : Accepter automatiquement les demandes.
        /// </summary>
        public ParametreConfigUtilisateur AccepterAutomatiquementLesDemandes => ParametreConfigUtilisateur.AccepterAutomatiquementLesDemandes;
        /// <summary>
        /// This user setting holds the id of the default managing service, which is applied to new
        /// demands that have none.
        /// </summary>
        public ParametreConfigUtilisateur CodeServiceGestionnaireDemande => ParametreConfigUtilisateur.CodeServiceGestionnaireDemande;
        #endregion
        #region Override.Base
        #region Queries

        /// <summary>
        /// Point de départ de toutes les requêtes du service
        /// </summary>
        /// <returns>Un IQueryable d'une table et de ses relations</returns>
        public override IQueryable<DemandeFourniture> Queries(DateTime? upsizeTs = null)
        {
            // On PostgreSQL the whole base query is materialised, so any filter a caller adds
            // afterwards runs in memory rather than in the database.
            if (Context.IsPostgre())
            { 
                    return base.Queries(upsizeTs).ToList().AsQueryable<DemandeFourniture>();
            }
            else
            {
                return base.Queries(upsizeTs);
            }
            
        }
        public IQueryable<DemandeFourniture> GetDemandesFournitureForSynchro()
        {
            // The context is initialised before the set is read. The result is untracked and
            // materialised, so edits to the returned demands are not saved by this context.
            this.Context.Initialize(false);
            // Only supply requests that are in validation, undefined, in progress or under
            // verification are kept, and only when their work state is not EnAttente.
            return Set()
                  .Include(df => df.PiecesJointes)
                  .AsNoTracking()
                  .Where(dfo => dfo.TypeDFO == TypeDFO.DemandeFourniture && ((dfo.EtatDemande == EtatDemande.EnValidation || dfo.EtatDemande == EtatDemande.NonDefini || dfo.EtatDemande == EtatDemande.EnCours || dfo.EtatDemande == EtatDemande.Verification) && dfo.EtatTravaux != EtatTravaux.EnAttente)).ToList().AsQueryable();

        }
        /// <summary>
        /// Retourne la requête des Bons de facturation en fonction du bon
        /// </summary>
        /// <param name="entity">The entity.</param>
        protected Expression<Func<BonsFacturation, bool>> GetBonsFacturationWhere(DemandeFourniture entity)
        {
            // This is an expression tree, so it can be translated into a database query on the
            // billing records of this demand.
            return bf => bf.DemandeFournitureId == entity.Id;
        }
        #endregion Queries

        #region Create
        /// <summary>
        /// Instantiates the specified entité.
        /// </summary>
        public override void OnAdded(DemandeFourniture demandeFourniture)
        {
            // The base handling runs first. The defaults below then overwrite whatever the caller
            // set for these fields.
            base.OnAdded(demandeFourniture);
            // Initialisation de l'Ètat de livraison et du Type DFO
            demandeFourniture.EtatLivraison = Models.Achats.EtatLivraison.Complete;
            demandeFourniture.TypeDFO = Models.Magasins.TypeDFO.DemandeFourniture;
            demandeFourniture.EtatTravaux = Models.Commun.EtatTravaux.NonDefini;
            demandeFourniture.MontantLivre = 0;
            demandeFourniture.DemandeParMessagerie = false;
            demandeFourniture.SuiviDemande = false;
            demandeFourniture.EtatLivraison = Models.Achats.EtatLivraison.Complete;
            demandeFourniture.EtatDemande = EtatDemande.NonDefini;



            //Le Service Gestionnaire est initialisé à celui de NSOBJECT si le valeur existe
            if (!demandeFourniture.ServiceGestionnaireId.HasValue)
            {
                // The user setting can be empty. The managing service is filled only when the
                // demand has none and the setting holds a value.
                var nsObject = ConfigUtilisateurService.GetValue<int?>(CodeServiceGestionnaireDemande);
                if (nsObject.HasValue)
                {
                    demandeFourniture.ServiceGestionnaireId = ConfigUtilisateurService.GetValue<int?>(CodeServiceGestionnaireDemande);
                }
            }

            // Owner and assignment data are copied from the asset only when the cost is allocated
            // to an asset.
            if (demandeFourniture.TypeVentil == TypeVentil.Patrimoine)
            {
                if (demandeFourniture.PatrimoineId != null && demandeFourniture.PatrimoineId.HasValue)
                {
                    // The asset is read without tracking, with its assignments and third-party
                    // roles, because AffectationCourante and the role lookups below need them.
                    var patrimoine = Set<Models.Patrimoine.Patrimoine>()
                                        .Include(x => x.Affectations)
                                        .Include(x => x.BonsRoleTiers)
                                       .AsNoTracking()
                                       .FirstOrDefault(x => x.Id == demandeFourniture.PatrimoineId);
                    if (patrimoine != null)
                    {
                        demandeFourniture.TypePatrimoine = patrimoine.TypePatrimoine;
                        // An asset with no current assignment leaves the assignment id unset.
                        if (patrimoine.AffectationCourante != null)
                        {
                            demandeFourniture.PatrimoineAffectationId = patrimoine.AffectationCourante.Id;
                        }

                        if (patrimoine.ProprietaireBudgetId != null && patrimoine.ProprietaireBudgetId.HasValue)
                        {
                            demandeFourniture.ProprietaireBudgetPatrimoineId = patrimoine.ProprietaireBudgetId;
                        }

                        // If several third parties hold the technical owner role, the first one
                        // returned is used.
                        BonsRoleTiers proprietaireBrT = patrimoine.BonsRoleTiers.FirstOrDefault(brt => brt.RoleId == RoleId.ProprietaireTechnique);
                        if (proprietaireBrT != null)
                        {
                            demandeFourniture.ProprietairePatrimoineId = proprietaireBrT.TiersId;
                        }
                        // The same rule applies to the asset's service role: the first match is
                        // used, and none leaves the field unset.
                        BonsRoleTiers serviceBrT = patrimoine.BonsRoleTiers.FirstOrDefault(brt => brt.RoleId == RoleId.ServicePatrimoine_CC);
                        if (serviceBrT != null)
                        {
                            demandeFourniture.ServicePatrimoineId = serviceBrT.TiersId;
                        }
                    }
                }
            }

            // One billing record is added per new demand, linked through the navigation property,
            // so it is saved together with the demand. Each billing flag takes its default from
            // the application settings.
            Set<BonsFacturation>().Add(new BonsFacturation { DemandeFourniture = demandeFourniture, FactMO = ConfigApplicationService.GetValue<bool>(FacturationMainOeuvreValeurDefautParametre), FactBS = ConfigApplicationService.GetValue<bool>(FacturationBSDefautParametre), FactDF = ConfigApplicationService.GetValue<bool>(FacturationDFDefautParametre), FactHV = ConfigApplicationService.GetValue<bool>(FacturationVehiculeValeurDefautParametre), FactLivCde = ConfigApplicationService.GetValue<bool>(FacturationLivraisonARValeurDefautParametre), FactLivBPE = ConfigApplicationService.GetValue<bool>(FacturationLivraisonPEValeurDefautParametre), FactPR = ConfigApplicationService.GetValue<bool>(FacturationPretValeurDefautParametre) });
        }
        #endregion Create

        #region Update

        /// <summary>
        /// Updates the specified entité.
        /// </summary>
        /// <param name="demandeFourniture">The Demande de fourniture.</param>
        public override void OnUpdated(DemandeFourniture demandeFourniture)
        {
            // No update-specific rule is applied here beyond the base handling.
            base.OnUpdated(demandeFourniture);

        }
        
        /// <summary>
        /// Calcul de l'état de livraison en fonctions des lignes.
        /// </summary>
        /// <param name="demandeFournitureId"></param>
        /// <returns>L'état de livraison de la Demande de Fourniture.</returns>
        public EtatLivraison UpdateEtatLivraison(int demandeFournitureId)
        {

            // Complete is what the caller gets when no demand has this id; nothing is saved in
            // that case.
            EtatLivraison etatAvantCalcul = EtatLivraison.Complete;
            var demandeFourniture = Set().FirstOrDefault(x => x.Id == demandeFournitureId);

            if (demandeFourniture != null)
            {
                etatAvantCalcul = demandeFourniture.EtatLivraison;
                //On calcul l'état de livraison
                SetEtatLivraison(demandeFourniture);

                // Save only when the computed state differs, so an unchanged demand is not written
                // back.
                if (demandeFourniture.EtatLivraison != etatAvantCalcul)
                    Context.SaveChanges();
            }

            return demandeFourniture != null ? demandeFourniture.EtatLivraison : EtatLivraison.Complete;
        }

        /// <summary>
        /// Calcul de l'état de livraison en fonctions des lignes.
        /// </summary>
        private void SetEtatLivraison(DemandeFourniture dfo)
        {
            // The lines are loaded into memory, so the sums below run in memory over each line's
            // issue-note articles and delivery lines.
            var lignesDemande = Set<DemandeFournitureLigne>().Where(x => x.DemandeFournitureId == dfo.Id).ToList();
            
            // This is the quantity still left to serve: accepted minus net issued (issued minus
            // returned) minus delivered. For example, accepted 10, issued 4, returned 1 and
            // delivered 2 gives 10 - 3 - 2 = 5.
            decimal totalAccepte = lignesDemande.Sum(x => x.QteAccepte
                                          - x.BonDeSortieArticles.Sum(i => i.QteSortie - i.QteReintegree)
                                          - x.LivraisonLignes.Sum(l => l.QteLivree));

            // Nothing left to serve. If something was accepted, the state is Completude; if
            // nothing was accepted at all, the state is Complete.
            if (totalAccepte == 0)
            {
                if (lignesDemande.Sum(x => x.QteAccepte) > 0)
                    dfo.EtatLivraison = EtatLivraison.Completude;
                else
                    dfo.EtatLivraison = EtatLivraison.Complete;
            }
            else if (totalAccepte > 0)
            {
                // When the remainder still equals the total accepted, nothing has been served yet
                // and the state is Complete. Any smaller positive remainder, such as 5 out of 10,
                // gives Partielle. A negative remainder matches no branch and leaves the state as
                // it was.
                if (totalAccepte == lignesDemande.Sum(x => x.QteAccepte))
                {
                    dfo.EtatLivraison = EtatLivraison.Complete;
                }
                else
                {
                    dfo.EtatLivraison = EtatLivraison.Partielle;
                }
            }
        }

        #endregion Update



        #endregion
    }
}
