/*
 * Icon identifiers for error messages, numbered in a row from Vide (0) to Divers (18) with no gaps
 * and no aliases, so each name maps to exactly one int value.
 */
namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Identifiant des icones (affichage messages d'erreur)
    /// </summary>
    public enum IconId
    {
        Vide = 0,
        Element = 1,
        Batiment = 2,
        Voirie = 3,
        EspaceVert = 4,
        DossierOuvert = 5,
        Controle = 6,
        Vehicule = 7,
        Materiel = 8,
        Outillage = 9,
        Habillement = 10,
        DossierFerme = 11,
        Patrimoine = 12,
        DossierOuvertElement = 13,
        DossierOuvertControle = 14,
        Site = 15,
        Quartier = 16,
        Secteur = 17,
        Divers = 18,
    }
}
