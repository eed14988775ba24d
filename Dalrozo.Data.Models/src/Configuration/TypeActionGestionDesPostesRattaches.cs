namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionPostesRattaches, comparés, après conversion en int,
    /// au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionDesPostesRattaches : short
    {
        PeutVoir = 1,
        PeutExporter = 2,
        PeutSupprimer = 3
    }
}
