namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Etats possibles d'une demande
    /// </summary>
    public enum EtatDemande : short
    {
        /// <summary>
        /// En attente
        /// </summary>
        EnAttente = 0,
        /// <summary>
        /// En étude
        /// </summary>
        EnEtude = 1,
        /// <summary>
        /// Acceptée
        /// </summary>
        Acceptee = 2,
        /// <summary>
        /// Refusée
        /// </summary>
        Refusee = 3,
        /// <summary>
        /// Annulée
        /// </summary>
        Annulee = 4,
        /// <summary>
        /// Ajournée
        /// </summary>
        Ajournee = 5,
        /// <summary>
        /// En saisie
        /// </summary>
        EnSaisie = 6,
    }
}
