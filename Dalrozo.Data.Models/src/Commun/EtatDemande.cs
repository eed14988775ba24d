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

        /// <summary>
        /// En rupture
        /// </summary>
        EnRupture = 7,
        /// <summary>
        /// En cours de constitution
        /// </summary>
        EnCoursDeConstitution = 8,
        /// <summary>
        /// Aucun
        /// </summary>
        Aucun = 9,
        /// <summary>
        /// Accordée
        /// </summary>
        Accorde = 10,
        /// <summary>
        /// En cours de création
        /// </summary>
        EnCoursCreation = 11,
        /// <summary>
        /// En attente de création
        /// </summary>
        EnAttenteCreation = 12,
        /// <summary>
        /// Validée, créée
        /// </summary>
        ValideCree = 13,
        /// <summary>
        /// En validation
        /// </summary>
        EnValidation = 14,
        /// <summary>
        /// Non défini
        /// </summary>
        NonDefini = 15,
        /// <summary>
        /// En cours
        /// </summary>
        EnCours = 16,
        /// <summary>
        /// En vérification
        /// </summary>
        Verification = 17,
        /// <summary>
        /// Envoyée
        /// </summary>
        Envoyee = 18,
        /// <summary>
        /// Protocole
        /// </summary>
        Protocole = 19
    }
}
