namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.FonctionsAdministrationGestionTaches, comparés, après
    /// conversion en int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionFonctionsAdministrationGestionTaches : short
    {
        PeutVoirMesTaches = 1,
        PeutVoirTout = 2,
        PeutSupprimerOuModifierTout = 3,
        PeutSupprimerOuModifier = 4
    }
}
