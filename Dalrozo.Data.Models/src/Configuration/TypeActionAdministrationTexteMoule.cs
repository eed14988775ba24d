namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.AdministrationTexteMoule, comparés, après conversion en
    /// int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionAdministrationTexteMoule : short
    {
        PeutVoir = 1,
        PeutExporter = 2
    }
}
