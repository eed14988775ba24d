namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Type d'affectation
    /// </summary>
    public enum AffectationType : short
    {
        /// <summary>
        /// Budget réel
        /// </summary>
        BudgetReel = 5,

        /// <summary>
        /// Budget ordre
        /// </summary>
        BudgetOrdre = 6,

        /// <summary>
        /// Type de salle
        /// </summary>
        TypeDeSalle = 7,

        /// <summary>
        /// Service gestionnaire de commande
        /// </summary>

        ServiceGestionnaireDeCommande = 10,


        /// <summary>
        /// Type de patrimoine
        /// </summary>
        TypeDePatrimoine = 11,

        /// <summary>
        /// Service gestionnaire d'intervention
        /// </summary>
        ServiceGestionnaireDIntervention = 13,

        /// <summary>
        /// Service executant de bon de travaux
        /// </summary>
        ServiceExecutantDeBonDeTravaux = 14,

        /// <summary>
        /// Service executant d'ordre de reparation
        /// </summary>
        ServiceExecutantDOrdreDeReparation = 15,

        /// <summary>
        /// Service gestionnaire de demande de fourniture
        /// </summary>
        ServiceGestionnaireDeDemandeDeFourniture = 16,

        /// <summary>
        /// Service agent
        /// </summary>
        ServiceAgent = 17,

        /// <summary>
        /// Service gestionnaire des controles
        /// </summary>
        ServiceGestionnaireDeControle = 19,

        /// <summary>
        /// Service demandeur d'intervention et de commandes
        /// </summary>
        ServiceDemandeurDIntervnetionEtCommande = 28,

        /// <summary>
        /// Service exécutant de bon de travaux, hors autorisation
        /// </summary>
        ExcludingAuthorizationServiceExecutantBonTravaux = 29,
        /// <summary>
        /// Utilisateur pour les ateliers exécutants des interventions
        /// </summary>
        UtilisateurPourAteliersExecutantDesInterventions = 30,
        /// <summary>
        /// Utilisateur pour les ateliers exécutants des ordres de réparation
        /// </summary>
        UtilisateurPourAteliersExecutantDesOR = 31,
        /// <summary>
        /// Utilisateur pour les services demandeurs d'interventions
        /// </summary>
        UtilisateurPourServicesDemandeursDInterventions = 32,
        /// <summary>
        /// Utilisateur pour les services gestionnaires d'interventions
        /// </summary>
        UtilisateurPourServicesGestionnairesDInterventions = 33,
        /// <summary>
        /// Point de vente
        /// </summary>
        PointDeVente = 34,
        /// <summary>
        /// Droit utilisateur sur une unité de restructuration
        /// </summary>
        DroitUtilisateurUniteRestructuration = 35,
        /// <summary>
        /// Exécutant de bon de travaux (autre nom de ServiceExecutantDeBonDeTravaux)
        /// </summary>
        ExecutantBonDeTravaux = ServiceExecutantDeBonDeTravaux,
        /// <summary>
        /// Ordre de réparation (autre nom de ServiceExecutantDOrdreDeReparation)
        /// </summary>
        OrdreDeReparation = ServiceExecutantDOrdreDeReparation,
        /// <summary>
        /// Services gestionnaires (autre nom de ServiceGestionnaireDIntervention)
        /// </summary>
        ServicesGestionnaires = ServiceGestionnaireDIntervention
    }
}
