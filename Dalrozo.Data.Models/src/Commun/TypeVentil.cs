namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Type de ventilation
    /// </summary>
    public enum TypeVentil
    {
        /// <summary>
        /// Non défini
        /// </summary>
        NonDefini = 0,
        /// <summary>
        /// Magasin
        /// </summary>
        Magasin = 1,

        /// <summary>
        /// Bon de travaux
        /// </summary>
        BonDeTravaux = 3,

        /// <summary>
        /// Ordre d'objet
        /// </summary>
        ORV = 4,

        /// <summary>
        /// Ligne de demande de fourniture
        /// </summary>
        DemandeFournitureLigne = 5,

        /// <summary>
        /// Liason avec un Service
        /// </summary>
        Service = 6,

        /// <summary>
        /// Intervention
        /// </summary>
        Intervention = 7,
        /// <summary>
        /// Batiment
        /// </summary>
        Batiment = 8,
        /// <summary>
        /// Espace Vert
        /// </summary>
        EspaceVert = 9,
        /// <summary>
        /// Voirie
        /// </summary>
        Voirie = 10,        
        /// <summary>
        /// Véhicule
        /// </summary>
        Vehicule = 11,
        /// <summary>
        /// Lot (à renseigner manuellement dans les intances)
        /// </summary>
        Lot = 12,

        /// <summary>
        /// Ventilation manuelle
        /// </summary>
        Manuelle = 13,
        /// <summary>
        /// Patrimoine
        /// </summary>
        Patrimoine = 14
    }
}
