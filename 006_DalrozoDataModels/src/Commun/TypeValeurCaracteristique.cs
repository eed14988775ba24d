namespace Dalrozo.Data.Models.Commun
{
    public enum TypeValeurCaracteristique
    {
        /// <summary>
        /// Type de valeur d'une caractéristique ; aucun membre ne vaut 0. Les valeurs 16 à 19 sont
        /// libres avant les listes de flore.
        /// </summary>
        Decimal = 1,
        Alphanumerique = 2,
        Liste = 3,
        ListeLiee = 4,
        OuiNon = 5,
        Date = 6,
        ElementDeclaratif = 7,
        Entier = 8,
        PieceJointe = 9,
        Heure = 10,
        Monetaire = 11,
        TableReference = 12,
        Texte = 13,
        Hyperlien = 14,
        EMail = 15,

        // Déclinaison de Listes pour la fonction Flore
        ListeGenre = 20,
        /// <summary>
        /// Variantes de listes liées pour la flore, de 21 à 23 ; ListeAChoixMultiple (24) suit dans
        /// la même plage.
        /// </summary>
        ListeLieeEspece = 21,
        ListeLieeVariete = 22,
        ListeLieeCultivar = 23,
        ListeAChoixMultiple = 24,
    }
}
