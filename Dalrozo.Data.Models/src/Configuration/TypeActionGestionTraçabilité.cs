namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionTraçabilité, comparés, après conversion en int, au
    /// code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionTraçabilité : short
    {
        PeutVoir = 1
    }
}
