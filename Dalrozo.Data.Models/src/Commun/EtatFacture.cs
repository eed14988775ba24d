namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Etat de la facture
    /// </summary>
    public enum EtatFacture : short
    {
        /// <summary>
        /// En saisie
        /// </summary>
        EnSaisie = 1,

        /// <summary>
        /// En attente de validation de facturation
        /// </summary>
        EnAttenteValidation = 2,

        /// <summary>
        /// Validée
        /// </summary>
        Validee = 3,

        /// <summary>
        /// Annulée
        /// </summary>
        Annulee = 4,
        /// <summary>
        /// Refusée
        /// </summary>
        Refusee = 5
    }
}
