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
        AccepteeEnCompta = 6,

        /// <summary>
        /// Transfert automatique
        /// </summary>
        TransfertAuto = 7,
        /// <summary>
        /// Acceptée en compta (autre nom de AccepteeEnCompta)
        /// </summary>
        Accepte = AccepteeEnCompta,
        /// <summary>
        /// Refusée en compta (autre nom de RefuseeEnCompta)
        /// </summary>
        Refuse = RefuseeEnCompta
    }
}
