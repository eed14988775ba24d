using System;

namespace Dalrozo.Data.Models.Carburants
{
    /// <summary>
    /// Type de badge
    /// </summary>
    [Flags]
    public enum TypeBadge : short
    {
        /// <summary>
        /// Badge véhicule
        /// </summary>
        BadgeVehicule = 0,

        /// <summary>
        /// Badge chauffeur
        /// </summary>
        BadgeChauffeur = 1,

        /// <summary>
        /// Badge service
        /// </summary>
        BadgeService = 2,
        /// <summary>
        /// Badge chef de service
        /// </summary>
        BadgeChefDeService = 3,
        /// <summary>
        /// Badge élu
        /// </summary>
        BadgeElu = 4,
        /// <summary>
        /// Badge Pool
        /// </summary>
        BadgePool = 5
    }
}
