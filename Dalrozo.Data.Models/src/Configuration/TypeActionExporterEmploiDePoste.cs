namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.ExporterEmploiDePoste, comparés, après conversion en int,
    /// au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionExporterEmploiDePoste : short
    {
        PeutExporter = 1
    }
}
