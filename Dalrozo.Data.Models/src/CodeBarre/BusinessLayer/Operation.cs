namespace CodeBarre.BusinessLayer
{
    public class Operation : Dalrozo.Data.Models.Entity
    {



        /// <summary>
        /// Optional secondary identifier, separate from the inherited Id key; null when the
        /// operation carries none.
        /// </summary>
        public int? Id2 { get; set; }


        /// <summary>
        /// Code bon de commande de monatal (si opération de commande / réception)
        /// </summary>
        public int? CodeAm { get; set; }


        /// <summary>
        /// Article as scanned or typed, kept alongside ArtId so an operation can be recorded before
        /// the article is resolved to a key.
        /// </summary>
        public string Art { get; set; }
        public int? ArtId { get; set; }
        public string Dest { get; set; }

        /// <summary>
        /// Non-nullable, so every operation belongs to exactly one store; 0 means it was never set.
        /// </summary>
        public int MagasinId { get; set; }

        public int MagasinierId { get; set; }

        public string NumInv { get; set; }

        /// <summary>
        /// Nullable quantities let an operation record only broken or lost units without a moved
        /// quantity.
        /// </summary>
        public decimal? Qte { get; set; }

        public decimal? QteCassee { get; set; }

        public decimal? QtePerdue { get; set; }

        public string Retirant { get; set; }

        /// <summary>
        /// Plain int code for the kind of operation; its meaning is not defined in this type.
        /// </summary>
        public int TypeOperation { get; set; }

        /// <summary>
        /// Utilisé uniquement lorsque la réception d'un article a été effectué sur base d'un bon de reception. Correspond alors au numéro du bond e reception DALROZO (allant de 1 à n par semaine par code application)
        /// </summary>
        public string NumeroColis { get; set; }

        /// <summary>
        /// Utilisé uniquement lorsque la réception d'un article a été effectué sur base d'un bon de reception. Correspond alors au numéro de la commande
        /// </summary>
        public int? Id3 { get; set; }

    }


}
