namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionPilotesParFonderie, comparés, après conversion en
    /// int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionPilotesParFonderie : short
    {
        PeutVoir = 1,
        PeutImporter = 2,
        PeutExporter = 3
    }
}
