namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.RapportsEtAnalyseRapportSuiviVisuel, comparés, après
    /// conversion en int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionRapportSuiviVisuel : short
    {
        PeutVoir = 1
    }
}
