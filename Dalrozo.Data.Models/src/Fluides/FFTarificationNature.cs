using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Models.Fluides
{
    /// <summary>
    /// Nature de tarification des fluides, définie par un type et une version de tarification.
    /// </summary>
    public class FFTarificationNature : Entity
    {
        /// <summary>
        /// Identifiant de la valeur de liste du type de tarification
        /// </summary>
        public int TypeTarificationCaracteristiqueListeId { get; set; }

        /// <summary>
        /// Valeur de liste du type de tarification
        /// </summary>
        public virtual CaracteristiqueListe TypeTarificationCaracteristiqueListe { get; set; }

        /// <summary>
        /// Identifiant de la valeur de liste de la version de tarification
        /// </summary>
        public int? VersionTarificationCaracteristiqueListeId { get; set; }

        /// <summary>
        /// Valeur de liste de la version de tarification
        /// </summary>
        public virtual CaracteristiqueListe VersionTarificationCaracteristiqueListe { get; set; }

        /// <summary>
        /// Identifiant de la nature de modèle
        /// </summary>
        public int NatureModeleId { get; set; }

        /// <summary>
        /// Libellé
        /// </summary>
        public string Libelle { get; set; }

        /// <summary>
        /// Indique si la nature de tarification est valide
        /// </summary>
        public bool Valide { get; set; }

        /// <summary>
        /// Libellé dans les fichiers importés
        /// </summary>
        public string LibelleFichier { get; set; }

        /// <summary>
        /// Taux de TVA
        /// </summary>
        public decimal TauxTVA { get; set; }
    }
}
