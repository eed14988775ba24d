using Dalrozo.Data.Models.Interventions;
using System.Collections.Generic;
using System;
using System.Linq;

namespace Dalrozo.Data.Services.Interventions
{
    /// <summary>
    /// Interface du service des interventions
    /// </summary>
    public interface IInterventionService : IService<Intervention>, IBonEtatTravauxService, IBonFacturableService, Configuration.ISupportUtilisateursService
    {
        /// <summary>
        /// Retourne la liste des interventions autorisées du service gestionnaire uniquement
        /// </summary>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        /// <returns></returns>
        IQueryable<Intervention> GetInterventionsFromServiceGestionnaire(DateTime? upsizeTs);

        /// <summary>
        /// Retourne la liste des interventions autorisées du service gestionnaire uniquement
        /// </summary>
        /// <returns></returns>
        List<Intervention> GetInterventionsFromServiceGestionnaireForSynchro();

        /// <summary>
        /// Retourne le count des interventions autorisées du service gestionnaire uniquement
        /// </summary>
        /// <param name="upsizeTs">Uniquement les éléments modifiés après cette date</param>
        /// <returns></returns>
        int GetInterventionsFromServiceGestionnaireCount(DateTime? upsizeTs = null);

        /// <summary>
        /// Retourne la requête en mode eager loading de l'intervention
        /// </summary>
        /// <param name="query">La requête</param>
        /// <returns></returns>
        IQueryable<Intervention> GetEagerLoadingQuery(IQueryable<Intervention> query);
        
        /// <summary>
        /// Met à jour l'équipement pour le rendre accessible depuis les autre application (comme Dalrozo Patrimoine par ex)
        /// </summary>
        /// <param name="interventionId">Id de l'intervention</param>
        void UpdateEquipementId(int interventionId);

        /// <summary>
        /// Retourne la liste des interventions autorisées du service gestionnaire uniquement pour l'application mobile
        /// </summary>
        /// <returns></returns>
        IQueryable<Intervention> GetInterventionsLightList();

        /// <summary>
        /// Retourne la liste des interventions autorisées du service gestionnaire uniquement pour l'application mobile
        /// </summary>
        /// <returns></returns>
        IQueryable<Intervention> GetInterventionsSimpleList();

        /// <summary>
        /// Retourne une intervention du service gestionnaire par son id pour l'application mobile
        /// </summary>
        /// <param name="id">L'id</param>
        /// <returns></returns>
        Intervention GetInterventionLightById(int id);

        /// <summary>
        /// Retourne une intervention du service gestionnaire par son id
        /// </summary>
        /// <param name="id">L'id</param>
        /// <returns></returns>
        Intervention GetInterventionSimpleById(int id);

        /// <summary>
        /// Retourne la liste des interventions du service gestionnaire par critères de recherche
        /// </summary>
        /// <param name="numeroIntervention">Numéro d'intervention</param>
        /// <param name="dateDemandeDebut">Date de demande de départ</param>
        /// <param name="dateDemandeFin">Date de demande de fin</param>
        /// <param name="codeEtatDemande">Code état de le demande</param>
        /// <param name="codeEtatTravaux">Code état des travaux</param>
        /// <param name="natureActiviteId">Id de la nature d'activité</param>
        /// <param name="tiersDemandeurId">Id du tiers demandeur</param>
        /// <param name="tiersGestionnaireId">Id du gestionnaire</param>
        /// <param name="patrimoineId">Id du patrimoine</param>
        /// <param name="typePatrimoineId">Id du type de patrimoine</param>
        /// <param name="naturePatrimoineId">Id de la nature de patrimoine</param>
        /// <param name="numeroPatrimoine1">Numéro du patrimoine 1</param>
        /// <param name="numeroPatrimoine2">Numéro du patrimoine 2</param>
        /// <param name="codeSIGPatrimoine">Code SIG du patrimoine</param>
        /// <param name="libelleCompletPatrimoine">Libellé du patrimoine</param>
        /// <param name="quartierId">Id du quartier</param>
        /// <param name="secteurId">Id du secteur</param>
        /// <returns></returns>
        IQueryable<Intervention> GetByCriteres(string numeroIntervention,
                                                DateTime? dateDemandeDebut,
                                                DateTime? dateDemandeFin,
                                                int? codeEtatDemande,
                                                int? codeEtatTravaux,
                                                int? natureActiviteId,
                                                int? tiersDemandeurId,
                                                int? tiersGestionnaireId,
                                                int? patrimoineId,
                                                int? typePatrimoineId,
                                                int? naturePatrimoineId,
                                                string numeroPatrimoine1,
                                                string numeroPatrimoine2,
                                                string codeSIGPatrimoine,
                                                string libelleCompletPatrimoine,
                                                int? quartierId,
                                                int? secteurId);

        /// <summary>
        /// Retourne la liste des interventions du service gestionnaire par critères de recherche
        /// </summary>
        /// <param name="numeroIntervention">Numéro d'intervention</param>
        /// <param name="dateDemandeDebut">Date de demande de départ</param>
        /// <param name="dateDemandeFin">Date de demande de fin</param>
        /// <param name="codeEtatDemande">Code état de le demande</param>
        /// <param name="codeEtatTravaux">Code état des travaux</param>
        /// <param name="natureActiviteId">Id de la nature d'activité</param>
        /// <param name="tiersDemandeurId">Id du tiers demandeur</param>
        /// <param name="tiersGestionnaireId">Id du gestionnaire</param>
        /// <param name="patrimoineId">Id du patrimoine</param>
        /// <param name="typePatrimoineId">Id du type de patrimoine</param>
        /// <param name="naturePatrimoineId">Id de la nature de patrimoine</param>
        /// <param name="numeroPatrimoine1">Numéro du patrimoine 1</param>
        /// <param name="numeroPatrimoine2">Numéro du patrimoine 2</param>
        /// <param name="codeSIGPatrimoine">Code SIG du patrimoine</param>
        /// <param name="libelleCompletPatrimoine">Libellé du patrimoine</param>
        /// <param name="quartierId">Id du quartier</param>
        /// <param name="secteurId">Id du secteur</param>
        /// <returns></returns>
        IQueryable<Intervention> GetInterventionsSimpleByCriteres(string numeroIntervention,
                                                        DateTime? dateDemandeDebut,
                                                        DateTime? dateDemandeFin,
                                                        int? codeEtatDemande,
                                                        int? codeEtatTravaux,
                                                        int? natureActiviteId,
                                                        int? tiersDemandeurId,
                                                        int? tiersGestionnaireId,
                                                        int? patrimoineId,
                                                        int? typePatrimoineId,
                                                        int? naturePatrimoineId,
                                                        string numeroPatrimoine1,
                                                        string numeroPatrimoine2,
                                                        string codeSIGPatrimoine,
                                                        string libelleCompletPatrimoine,
                                                        int? quartierId,
                                                        int? secteurId);
        /// <summary>
        /// Complete la donnée de l'intervention (contrat si c'est des interventions contrats etc..)
        /// </summary>
        /// <param name="intervention">L'intervention</param>
        void CompleteInterventionData(Intervention intervention);

        /// <summary>
        /// Création d'une intervention
        /// </summary>
        /// <param name="equipementId">Le patrimoine visé</param>
        /// <param name="natureActiviteId">La nature d'activité (null par défaut)</param>
        /// <param name="etatDemande">L'état de la demande (null signifie "A faire")</param>
        /// <param name="etatTravaux">L'état des travaux (null signifie "A faire")>)</param>
        /// <param name="tiersDemandeurId">Le tiers demandeur (null signifie que le tiers demandeur sera le tiers rattaché à l'utilisateur connecté)</param>
        /// <param name="tiersGestionnaireId">Le tiers gestionnaire (null signifie le tiers doit être recherché dans les rôles tiers)</param>
        /// <param name="objet">L'objet</param>
        /// <param name="description">Le commentaire descriptif</param>
        /// <param name="lieu">Le commentaire lieu</param>
        /// <param name="coordonneeX">Les coordonnées en X du patrimoine au sein du plan</param>
        /// <param name="coordonneeY">Les coordonnées en Y du patrimoine au sein du plan</param>
        /// <returns></returns>
        Intervention CreateIntervention(int equipementId,
                                                int? natureActiviteId = null,
                                                int? etatDemande = null,
                                                int? etatTravaux = null,
                                                int? tiersDemandeurId = null,
                                                int? tiersGestionnaireId = null,
                                                string objet = null,
                                                string description = null,
                                                string lieu = null,
                                                decimal? coordonneeX = null,
                                                decimal? coordonneeY = null);

        /// <summary>
        /// Retourne la liste des interventions du service gestionnaire pour DalrozoDB
        /// </summary>
        /// <returns></returns>
        IQueryable<Intervention> GetInterventionsFromServiceGestionnaireForDalrozoDb();
    }
}
