namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.PlagesFichesEmploi, comparés, après conversion en int, au
    /// code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionPlageFichesEmploi : short
    {
        PeutVoir = 1,
        PeutSupprimer = 2
    }
}
