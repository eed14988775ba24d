namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionDocumentsUtilisateur, comparés, après conversion en
    /// int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGestionDocumentUtilisateur : short
    {
        PeutVoir = 1,
        PeutCreer = 2,
        PeutModifier = 3,
        PeutSupprimer = 4
    }
}
