/*
 * Describes one article line of a BonDeSortie: the quantity taken out, the quantity put back, the
 * article, and optional links to a supply-request line and a PatrimoineHOM.
 */
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Magasins;
using AutoMapper;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(BonDeSortieArticle))]
    public class BonDeSortieArticleOdataDTO : DTO
    {
        public int BonDeSortieId { get; set; }
        public virtual BonDeSortieOdataDTO BonDeSortie { get; set; }
        public int? DemandeFournitureLigneId { get; set; }
        public virtual DemandeFournitureLigneOdataDTO DemandeFournitureLigne { get; set; }
        /// <summary>
        /// DemandeFournitureLigneOdataDTO counts the net quantity, QteSortie minus QteReintegree,
        /// as delivered.
        /// </summary>
        public decimal QteSortie { get; set; }
        public decimal QteReintegree { get; set; }
        public int ArticleId { get; set; }
        public virtual ArticleOdataDTO Article { get; set; }
        public int? PatrimoineHOMId { get; set; }
        public virtual PatrimoineOdataDTO PatrimoineHOM { get; set; }
    }
}
