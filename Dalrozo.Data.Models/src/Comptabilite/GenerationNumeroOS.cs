namespace Dalrozo.Data.Models.Comptabilite
{
    /// <summary>
    /// Génération du numéro d'ordre de service
    /// </summary>
    public enum GenerationNumeroOS : int
    {
        /// <summary>
        /// Non géré
        /// </summary>
        NonGere = 0,
        /// <summary>
        /// Numero de bon Dalrozo
        /// </summary>
        NumeroBonDalrozo = 1,
        /// <summary>
        /// Numero d'OS Dalrozo
        /// </summary>
        NumeroOSDalrozo = 2,
        /// <summary>
        /// Généré par compta
        /// </summary>
        GenereParCompta = 3,

        /// <summary>
        /// Générer le numéro d'OS
        /// </summary>
        GenererNumeroOS = 4
    }
}
