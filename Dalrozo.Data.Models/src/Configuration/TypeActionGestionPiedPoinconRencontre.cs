namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionPiedPoinconRencontre, comparés, après conversion en
    /// int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionPiedPoinconRencontre : short
    {
        PeutVoir = 1,
        PeutModifier = 2,
        PeutSupprimer = 3,
        PeutExporter = 4
    }
}
