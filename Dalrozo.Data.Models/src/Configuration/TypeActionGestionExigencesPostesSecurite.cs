namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionExigencesPostesSecurite, comparés, après conversion
    /// en int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionExigencesPostesSecurite : short
    {
        PeutVoir = 1,
        PeutModifier = 2,
        PeutImporter = 3,
        PeutExporter = 4
    }
}
