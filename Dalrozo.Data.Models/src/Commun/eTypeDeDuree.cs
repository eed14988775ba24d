namespace Dalrozo.Data.Models.Commun
{
    /// <summary>
    /// Type de durée
    /// </summary>
    public enum eTypeDeDuree : short
    {
        /// <summary>
        /// Unités de durée de 1 à 4 ; 0 ne correspond à aucune unité.
        /// </summary>
        Jour = 1,
        Semaine = 2,
        Mois = 3,
        Heure = 4
    }
}
