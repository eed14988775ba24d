namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Etat d'avancement des travaux ; Aucun vaut 0 et correspond à la valeur par défaut.
    /// </summary>
    public enum EtatTravaux : short
    {
        Aucun = 0,
        PasCommence = 1,
        EnCours = 2,
        Arrete = 3,
        Termine = 4,
        Cloture = 5
    }
}
