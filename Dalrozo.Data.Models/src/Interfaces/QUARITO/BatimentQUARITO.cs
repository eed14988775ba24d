namespace Dalrozo.Data.Models.Interfaces.QUARITO
{
    /// <summary>
    /// Building of the QUARITO referential (read-only). Id is stored in NumeroPatrimoine1 of the
    /// Dalrozo Batiment.
    /// </summary>
    public class BatimentQUARITO
    {
        public string Id { get; set; }

        public string LibelleBatiment { get; set; }

        public string LibelleNature { get; set; }

        public string LibelleStatut { get; set; }

        public string Numero { get; set; }

        public string Rue { get; set; }

        public string CodePostal { get; set; }

        public string LibelleCommune { get; set; }

        public string LibelleGestionnaire { get; set; }

        public string LibelleProprietaire { get; set; }

        /// <summary>
        /// Floor area, copied into Batiment.Surface (decimal).
        /// </summary>
        public double? Superficie { get; set; }
    }
}
