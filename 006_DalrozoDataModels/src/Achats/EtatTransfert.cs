namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Etat du transfert comptable
    /// </summary>
    public enum EtatTransfert : short
    {
        /// <summary>
        /// Etats du transfert comptable ; les valeurs sont discontinues et aucune ne vaut 0, donc
        /// une commande neuve n'a pas d'état nommé tant qu'elle n'est pas transférée.
        /// </summary>
        Transferée = 2,
        RefuseeEnCompta = 5,
        AccepteeEnCompta = 6
    }
}
