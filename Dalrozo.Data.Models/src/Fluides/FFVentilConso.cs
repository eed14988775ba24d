namespace Dalrozo.Data.Models.Fluides
{
    /// <summary>
    /// Ventilation de consommation, rattachée à une facture ou à un relevé.
    /// </summary>
    public class FFVentilConso : Entity
    {
        /// <summary>
        /// Identifiant de la facture
        /// </summary>
        public int? FFFactureId { get; set; }

        /// <summary>
        /// Identifiant du relevé
        /// </summary>
        public int? FFReleveId { get; set; }

        /// <summary>
        /// Relevé
        /// </summary>
        public virtual FFReleve FFReleve { get; set; }

        /// <summary>
        /// Identifiant du type de consommation
        /// </summary>
        public int? FFConsommationTypeId { get; set; }

        /// <summary>
        /// Type de consommation
        /// </summary>
        public virtual FFConsommationType FFConsommationType { get; set; }

        /// <summary>
        /// Libellé du type de consommation
        /// </summary>
        public string LibelleTypeConso { get; set; }

        /// <summary>
        /// Ordre de la consommation
        /// </summary>
        public short OrdreConso { get; set; }

        /// <summary>
        /// Prix unitaire HT
        /// </summary>
        public decimal? PrixUnitaireHT { get; set; }

        /// <summary>
        /// Nombre d'unités
        /// </summary>
        public decimal NombreUnites { get; set; }

        /// <summary>
        /// Nombre d'unités d'index
        /// </summary>
        public decimal NombreUnitesIndex { get; set; }

        /// <summary>
        /// Index de début
        /// </summary>
        public decimal IndexDebut { get; set; }

        /// <summary>
        /// Index de fin
        /// </summary>
        public decimal IndexFin { get; set; }

        /// <summary>
        /// Puissance souscrite
        /// </summary>
        public decimal PuissanceSouscrite { get; set; }

        /// <summary>
        /// Puissance atteinte
        /// </summary>
        public decimal PuissanceAtteinte { get; set; }

        /// <summary>
        /// Dépassement
        /// </summary>
        public decimal Depassement { get; set; }

        /// <summary>
        /// Coefficient
        /// </summary>
        public decimal Coefficient { get; set; }
    }
}
