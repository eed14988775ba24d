namespace Dalrozo.Data.Models.Configuration
{
    /// <summary>
    /// Types d'action de Fonctionnalite.SaisieAutomatisationProductionGPMAO, comparés, après
    /// conversion en int, au code_type_action (int2) d'une Action.
    /// </summary>
    public enum TypeActionGpmao : short
    {
        PeutVoir = 1,
        PeutModifier = 2,
        PeutSupprimer = 3,
        PeutSupprimerBilletePourProductionFaite = 4,
        PeutSupprimerBillePourProductionFaite = 5,
        PeutCreer = 6,
        PeutFaireSeulementDesBillets = 7,
        PeutProduire = 8,
        PeutImporter = 9,
        PeutMarquerHautEtBasTemporaire = 10,
        PeutSupprimerSelonGpmDe = 11
    }
}
