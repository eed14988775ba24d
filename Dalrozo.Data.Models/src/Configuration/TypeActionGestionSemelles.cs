namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionSemelles, comparés, après conversion en int, au
    /// code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionSemelles : short
    {
        PeutVoir = 1,
        PeutCreer = 2,
        PeutSupprimer = 3
    }
}
