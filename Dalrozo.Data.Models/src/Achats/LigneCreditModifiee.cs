namespace Dalrozo.Data.Models.Achats
{
    /// <summary>
    /// Ligne de crédit Modifiée non utilisée en base de donnée
    /// </summary>
    public class LigneCreditModifiee
    {
        /// <summary>
        /// Partie de clé n°1
        /// </summary>
        public string LigneCreditModifieeCle1 { get; set; }

        /// <summary>
        /// Partie de clé n°2
        /// </summary>
        public string LigneCreditModifieeCle2 { get; set; }

        /// <summary>
        /// Partie de clé n°3
        /// </summary>
        public string LigneCreditModifieeCle3 { get; set; }

        /// <summary>
        /// Partie de clé n°4
        /// </summary>
        public string LigneCreditModifieeCle4 { get; set; }

        /// <summary>
        /// Partie de clé n°5
        /// </summary>
        public string LigneCreditModifieeCle5 { get; set; }

        /// <summary>
        /// Partie de clé n°6 (FLAGS DE CHAMPS MODIFIES)
        /// </summary>
        public string LigneCreditModifieeCle6 { get; set; }
    }
}
