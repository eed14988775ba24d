namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.GestionSauvagardeExportationImportation, comparés, après
    /// conversion en int, au code_type_action (int2) d'une Action. PeutSauvegarder vaut
    /// TypeAction.Création, que la création d'un espace vert demande.
    /// </summary>
    public enum TypeActionGestionSauvagardeExportationImportation : short
    {
        PeutVoir = 1,
        PeutModifier = 2,
        PeutSupprimer = 3,
        PeutSauvegarder = 77
    }
}
