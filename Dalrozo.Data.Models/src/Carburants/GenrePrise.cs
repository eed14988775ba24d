using System;

namespace Dalrozo.Data.Models.Carburants
{
    /// <summary>
    /// Genre de la prise
    /// </summary>
    [Flags]
    public enum GenrePrise : short
    {
        /// <summary>
        /// Ravitaillement à l'extérieur
        /// </summary>
        Externe = 1,

        /// <summary>
        /// Ravitaillement à l'intérieur
        /// </summary>
        Interne = 2,
        /// <summary>
        /// Relevé compteur
        /// </summary>
        ReleveCompteur = 3,
        /// <summary>
        /// Non Défini
        /// </summary>
        NonDefini = 98,
        /// <summary>
        /// Tous
        /// </summary>
        Tous = 99
    }
}
