namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Indique l'état de la ligne à l'agent
    /// </summary>
    public enum MobileLogStatus
    {
        /// <summary>
        /// Sans valeurs explicites : OK vaut 0 et Error vaut 1. Insérer un membre avant Error
        /// décalerait les valeurs déjà stockées.
        /// </summary>
        OK,
        Error,

        /// <summary>
        /// Info vaut 2. Done et Success sont d'autres noms de OK, Failed un autre nom de Error.
        /// </summary>
        Info = 2,
        Done = OK,
        Success = OK,
        Failed = Error
    }
}
