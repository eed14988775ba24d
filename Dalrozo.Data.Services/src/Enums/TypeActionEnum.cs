namespace Dalrozo.Data.Services.Enums
{
    /// <summary>
    /// Types d'action des fonctions de FonctionEnum, comparés, après conversion en int, au
    /// code_type_action (int2) d'une Action, comme les types TypeActionXxx de Fonctionnalite.
    /// </summary>
    public enum TypeActionEnum : short
    {
        CONSULTATION = 1,
        MODIFICATION_FOURNISSEUR = 2,
        SUPPRESSION = 3,
        MODIFICATION_LIEU = 4,
        MODIFICATION_COMMENTAIRE = 5,
        MODIFICATION_DOMAINE = 6,
        EXECUTION = 7
    }
}
