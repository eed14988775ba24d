namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.ParametresDeSecuriteConfigurationEnvoiEmail, comparés,
    /// après conversion en int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionConfigurationEnvoiEmail : short
    {
        PeutVoir = 1,
        PeutModifier = 2
    }
}
