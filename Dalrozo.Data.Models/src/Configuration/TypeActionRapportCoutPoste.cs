namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.RapportCoutPoste, comparés, après conversion en int, au
    /// code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionRapportCoutPoste : short
    {
        PeutVoir = 1,
        PeutAfficherCoutDeRevient = 2
    }
}
