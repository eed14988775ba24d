using System;

namespace Dalrozo.Data.Models.Carburants
{
    /// <summary>
    /// Type des prises de carburant
    /// </summary>
    [Flags]
    public enum TypePrise : short
    {
        /// <summary>
        /// Prise principale
        /// </summary>
        Principal = 1,

        /// <summary>
        /// Prise secondaire
        /// </summary>
        Secondaire = 2,

        /// <summary>
        /// Prise annexe 1
        /// </summary>
        Annexe1 = 3,
        /// <summary>
        /// Prise annexe 2
        /// </summary>
        Annexe2 = 4,
        /// <summary>
        /// Vrac
        /// </summary>
        Vrac = 5,
        /// <summary>
        /// Lubrifiant
        /// </summary>
        Lubrifiant = 6,
        /// <summary>
        /// Autre
        /// </summary>
        Autre = 7,
        /// <summary>
        /// Peage
        /// </summary>
        Peage = 8,
        /// <summary>
        /// Relevé de compteur
        /// </summary>
        ReleveCompteur = 9,
        /// <summary>
        /// Electrique
        /// </summary>
        Electrique = 10
    }
}
