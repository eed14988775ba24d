namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.PlanifierSauvegardeExportationImportation, comparés, après
    /// conversion en int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionPlanifierSauvegardeExportationImportation : short
    {
        PeutVoir = 1,
        PeutModifier = 2,
        PeutExecuter = 3,
        PeutSupprimer = 4
    }
}
