namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionComptoirDeService, comparés, après conversion en
    /// int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionComptoirDeService : short
    {
        PeutVoir = 1,
        PeutModifier = 2,
        PeutSupprimer = 3,
        PeutModifierDescription = 4
    }
}
