using System;

namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Type d'un Devis
    /// </summary>
    public enum eTypeDevis : short
    {
        /// <summary>
        /// Fourniture
        /// </summary>
        Fourniture = 1,

        /// <summary>
        /// Prestation
        /// </summary>
        Prestation = 2,

        /// <summary>
        /// Travaux
        /// </summary>
        Travaux = 4
    };

}
