namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.CSVImportSQL, comparés, après conversion en int, au
    /// code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionCSVImportSQL : short
    {
        PeutVoir = 1,
        PeutCharger = 2
    }
}
