namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.Diagnostique, comparés, après conversion en int, au
    /// code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionDiagnostique : short
    {
        CreerTest = 1,
        PeutVoir = 2
    }
}
