namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Etats d'une commande
    /// </summary>
    public enum EtatCommande : short
    {
        /// <summary>
        /// En saisie
        /// </summary>
        EnSaisie = 0,
        /// <summary>
        /// En Attente d'acceptation
        /// </summary>
        EnAttenteAcceptation = 1,
        /// <summary>
        /// Acceptée
        /// </summary>
        Acceptée = 2,
        /// <summary>
        /// Annulée
        /// </summary>
        Annulée = 3,
        /// <summary>
        /// Refusée
        /// </summary>
        Refusée = 4,
        /// <summary>
        /// Acceptée par les signataires
        /// </summary>
        AcceptéeParLesSignataires = 5,

        /// <summary>
        /// Validée (autre nom de Acceptée)
        /// </summary>
        Validee = Acceptée
    }
}
