namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionFonderieMoule, comparés, après conversion en int, au
    /// code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionFonderieMoule : short
    {
        PeutVoir = 1,
        PeutModifier = 2,
        PeutSupprimer = 3
    }
}
