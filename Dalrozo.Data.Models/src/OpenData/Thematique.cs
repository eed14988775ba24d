namespace Dalrozo.Data.Models.OpenData
{
    /// <summary>
    /// Thématique d'un jeu de données open data
    /// </summary>
    public class Thematique : Entity
    {
        /// <summary>
        /// Libellé de la thématique
        /// </summary>
        public string Libelle { get; set; }
    }
}
