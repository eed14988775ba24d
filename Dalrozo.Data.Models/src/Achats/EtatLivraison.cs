namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Etat de livraison d'une commande. Aucun membre ne vaut 0 : une valeur par défaut non
    /// initialisée ne correspond à aucun état nommé.
    /// </summary>
    public enum EtatLivraison : short
    {
        LivreTotalement = 1,
        LivrePartiellement = 2,
        NonLivre = 3,

        /// <summary>
        /// Autres noms des états existants : Termine et Completude (tout est servi) valent LivreTotalement,
        /// Partielle vaut LivrePartiellement, Complete (rien n'est encore servi) vaut NonLivre.
        /// </summary>
        Termine = LivreTotalement,
        Completude = LivreTotalement,
        Partielle = LivrePartiellement,
        Complete = NonLivre
    }
}
