namespace Dalrozo.Data.Models.Fluides
{
    /// <summary>
    /// Type de consommation d'une nature de tarification des fluides.
    /// </summary>
    public class FFConsommationType : Entity
    {
        /// <summary>
        /// Identifiant de la nature de tarification
        /// </summary>
        public int FFTarificationNatureId { get; set; }

        /// <summary>
        /// Nature de tarification
        /// </summary>
        public virtual FFTarificationNature FFTarificationNature { get; set; }

        /// <summary>
        /// Libellé
        /// </summary>
        public string Libelle { get; set; }

        /// <summary>
        /// Unité de consommation
        /// </summary>
        public string UniteDeConsommation { get; set; }

        /// <summary>
        /// Unité de l'index
        /// </summary>
        public string UniteIndex { get; set; }

        /// <summary>
        /// Indique si le type peut être saisi dans un relevé
        /// </summary>
        public bool FReleveAutorise { get; set; }

        /// <summary>
        /// Indique si le type est valide
        /// </summary>
        public bool Valide { get; set; }

        /// <summary>
        /// Ordre d'affichage
        /// </summary>
        public short Ordre { get; set; }

        /// <summary>
        /// Libellé dans les fichiers importés
        /// </summary>
        public string LibelleFichier { get; set; }

        /// <summary>
        /// Coefficient de conversion
        /// </summary>
        public decimal CoeffConversion { get; set; }
    }
}
