using System;

namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Indique si le service a été réalisé
    /// </summary>
    [Flags]
    public enum eEtatServiceFait : short
    {
        /// <summary>
        /// Service fait à 0 %
        /// </summary>
        NonRealise = 0,
        /// <summary>
        /// Service fait à 100 %
        /// </summary>
        Realise = 1,
        /// <summary>
        /// Service fait partiellement
        /// </summary>
        RealisePartiellement = 2
    };
}
