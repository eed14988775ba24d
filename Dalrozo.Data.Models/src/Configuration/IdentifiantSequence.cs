namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Identifiants de séquences passés sous forme d'int au service de séquences; mêmes valeurs que CodeSequence.
    /// </summary>
    public enum IdentifiantSequence : int
    {
        /// <summary>
        /// Lignes du journal d'évènements (CodeSequence.JournalEvenement_Ligne)
        /// </summary>
        JOURNAL_EVENEMENTS_LIGNE = 402
    }
}
