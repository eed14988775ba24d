namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionUsinageFonderie, comparés, après conversion en int,
    /// au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionUsinageFonderie : short
    {
        PeutVoir = 1,
        PeutModifier = 2,
        PeutSupprimer = 3,
        PeutPlanifier = 4
    }
}
