using System;

namespace Dalrozo.Data.Models.Carburants
{
    /// <summary>
    /// Natures de carburant
    /// </summary>
    [Flags]
    public enum NatureCarburant : short
    {
        /// <summary>
        /// Non géré
        /// </summary>
        NonGere = 0,

        /// <summary>
        /// Carburant
        /// </summary>
        Carburant = 1,

        /// <summary>
        /// Lubrifiant
        /// </summary>
        Lubrifiant = 2,
        /// <summary>
        /// Autre
        /// </summary>
        Autre = 3,
        /// <summary>
        /// Peage
        /// </summary>
        Peage = 4,
        /// <summary>
        /// Relevé de compteur
        /// </summary>
        ReleveCompteur = 5,
        /// <summary>
        /// Electrique
        /// </summary>
        Electrique = 6
    }
}
