namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionPoinconParFonderie, comparés, après conversion en
    /// int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionPoinconsParFonderie : short
    {
        PeutVoir = 1,
        PeutImporter = 2,
        PeutExporter = 3
    }
}
