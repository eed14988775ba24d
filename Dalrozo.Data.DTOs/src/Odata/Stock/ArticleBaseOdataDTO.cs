/*
 * Holds the article fields shared by the full and the simple article DTOs, with each reference
 * stored as an id and a flattened label. It builds a complete designation from those labels on
 * demand.
 */
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    public abstract class ArticleBaseOdataDTO : DTO
    {
        public string Numero { get; set; }
        public int? TailleId { get; set; }
        public string TailleLibelle { get; set; }
        public int? CouleurId { get; set; }
        public string CouleurLibelle { get; set; }
        public int? ConditionnementArticleId { get; set; }
        public string ConditionnementLibelle { get; set; }
        public int ArticleModeleId { get; set; }
        public string ArticleModeleDesignation { get; set; }

        [IgnoreMap]
        public string DesignationComplet
        {
            get
            {
                return GetDesignationComplet(ArticleModeleDesignation, TailleLibelle, CouleurLibelle, ConditionnementLibelle);
            }
        }
        /// <summary>
        /// Appends " - value" for the taille, then the couleur, then the conditionnement, skipping
        /// any part that is null or empty. For example ("Gant", "L", null, "Paire") gives "Gant - L
        /// - Paire". With no parts, the designation comes back unchanged, even when it is null.
        /// </summary>
        public static string GetDesignationComplet(string designation, string taille, string couleur, string conditionnement)
        {
            if (taille != null && taille.Length > 0)
                designation = string.Format("{0} - {1}", designation, taille);
            if (couleur != null && couleur.Length > 0)
                designation = string.Format("{0} - {1}", designation, couleur);
            if (conditionnement != null && conditionnement.Length > 0)
                designation = string.Format("{0} - {1}", designation, conditionnement);
            return designation;
        }
    }
}
