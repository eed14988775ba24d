namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionEnvironnements, comparés, après conversion en int,
    /// au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionEnvironnements : short
    {
        PeutVoir = 1,
        PeutCreer = 2,
        PeutModifier = 3,
        PeutSupprimer = 4
    }
}
