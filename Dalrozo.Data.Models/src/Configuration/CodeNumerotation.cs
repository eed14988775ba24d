namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Code de gestion de la numérotation automatique
    /// </summary>
    public enum CodeNumerotation : int
    {
        /// <summary>
        /// None vaut 0 et désigne l'absence de numérotation automatique. Les autres codes ne sont
        /// pas consécutifs et doivent rester égaux aux valeurs stockées dans la configuration.
        /// </summary>
        None = 0,
        /// <summary>
        /// Numérotation des Interventions
        /// </summary>
        Interventions = 9,

        /// <summary>
        /// Numérotation des Bons de travaux
        /// </summary>
        BonsDeTravaux = 10,

        /// <summary>
        /// Numérotation des Ordres de réparation
        /// </summary>
        OrdresDeReparation = 22,

        /// <summary>
        /// Numérotation des tâches (planification des interventions)
        /// </summary>
        Taches = 103,

        /// <summary>
        /// Numérotation des demande de fournitures
        /// </summary>
        DemandeFourniture = 105,
        
        /// <summary>
        /// Numérotation des relevés de consommation
        /// </summary>
        ReleveFluide = 119,

        /// <summary>
        /// Numérotation des Bons de travaux (autre nom de BonsDeTravaux)
        /// </summary>
        BonDeTravaux = BonsDeTravaux,
        /// <summary>
        /// Numérotation des Ordres de réparation (autre nom de OrdresDeReparation)
        /// </summary>
        Ordre_Reparation_Vehicules = OrdresDeReparation,
        /// <summary>
        /// Numérotation des tâches de bâtiment (autre nom de Taches)
        /// </summary>
        TACHEBATIMENT = Taches,
        /// <summary>
        /// Numérotation des tâches d'espace vert (autre nom de Taches)
        /// </summary>
        EspaceVert = Taches,
        /// <summary>
        /// Numérotation des tâches de voirie (autre nom de Taches)
        /// </summary>
        TacheDeVoirie = Taches,
        /// <summary>
        /// Numérotation des demande de fournitures (autre nom de DemandeFourniture)
        /// </summary>
        DemandeDeFourniture = DemandeFourniture,
        /// <summary>
        /// Numérotation des relevés de consommation (autre nom de ReleveFluide)
        /// </summary>
        FFReleve = ReleveFluide
    }
}
