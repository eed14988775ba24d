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
        Cloture = 5,

        /// <summary>
        /// Valeurs ajoutées de 6 à 15 ; Terminee est un autre nom de Termine, Facture un autre nom de Facturee.
        /// </summary>
        Terminee_Net = 6,
        Annule = 7,
        EnAttente = 8,
        NonDefini = 9,
        Realisee = 10,
        Facturee = 11,
        EnPreparation = 12,
        EnCoursCloture = 13,
        TerminéCloturé = 14,
        Commande = 15,
        Terminee = Termine,
        Facture = Facturee
    }
}
