namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action des fonctionnalités Fonctionnalite.ComTimeSessionDeVerificationSession et
    /// Fonctionnalite.ComTimeSessionDeVerificationVerification (PeutVoirSession sert aux deux),
    /// comparés, après conversion en int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionComTimeSessionDeVerification : short
    {
        PeutVoirSession = 1,
        PeutCreerSession = 2,
        PeutSupprimerSession = 3,
        PeutPlanifierSession = 4,
        PeutEditerRapportsSession = 5,
        PeutCreerVerification = 6,
        PeutSupprimerVerification = 7,
        PeutPlanifierVerification = 8
    }
}
