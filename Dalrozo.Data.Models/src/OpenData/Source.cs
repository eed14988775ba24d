namespace Dalrozo.Data.Models.OpenData
{
    /// <summary>
    /// Source d'un jeu de données open data
    /// </summary>
    public class Source : Entity
    {
        /// <summary>
        /// Libellé de la source
        /// </summary>
        public string Libelle { get; set; }
    }
}
