/*
 * Holds three DTOs for a supply-request line, all mapped to DemandeFournitureLigne. The abstract
 * base carries the ids and the accepted quantity, a simple variant adds nothing, and a full
 * variant adds navigations. The full variant also derives delivered quantities from its exit-slip
 * lines and its delivery lines.
 */
using Dalrozo.Data.DTOs.Odata.Achats;
using Dalrozo.Data.DTOs.Odata.Patrimoine;
using Dalrozo.Data.Models.Magasins;
using AutoMapper;
using System.Collections.Generic;
using System.Linq;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(DemandeFournitureLigne))]
    public abstract class DemandeFournitureLigneBaseOdataDTO : DTO
    {
        public int DemandeFournitureId { get; set; }
        public int? ArticleId { get; set; }
        public string Designation { get; set; }
        public decimal QteAccepte { get; set; }
        public int? MagasinReservationId { get; set; }
        public int? ArticleMagasinId { get; set; }
        public int? PatrimoineHOMId { get; set; }
    }

    [AutoMapper(typeof(DemandeFournitureLigne))]
    public class DemandeFournitureLigneSimpleOdataDTO : DemandeFournitureLigneBaseOdataDTO
    { }

    [AutoMapper(typeof(DemandeFournitureLigne))]
    public class DemandeFournitureLigneOdataDTO : DemandeFournitureLigneBaseOdataDTO
    {
        public virtual DemandeFournitureOdataDTO DemandeFourniture { get; set; }
        public virtual ArticleOdataDTO Article { get; set; }
        public virtual MagasinOdataDTO MagasinReservation { get; set; }
        public virtual ArticleMagasinOdataDTO ArticleMagasin { get; set; }
        public virtual PatrimoineOdataDTO PatrimoineHOM { get; set; }
        public virtual ICollection<LivraisonLigneOdataDTO> LivraisonLignes { get; set; }
        public virtual ICollection<BonDeSortieArticleOdataDTO> BonDeSortieArticles { get; set; }

        /// <summary>
        /// Counts exit-slip lines net of returns, so lines (10 out, 2 back) and (5 out, 0 back)
        /// give 8 + 5 = 13. An empty collection gives 0. A null collection makes Enumerable.Sum
        /// throw ArgumentNullException, so both collections must be set before this or QteLivree is
        /// read.
        /// </summary>
        public decimal QteLivreeBS
        {
            get
            {
                return BonDeSortieArticles.Sum(i => (i.QteSortie - i.QteReintegree));
            }
        }
        public decimal QteLivreeBL
        {
            get
            {
                return LivraisonLignes.Sum(i => i.QteLivree);
            }
        }
        public decimal QteLivree
        {
            get
            {
                return QteLivreeBS + QteLivreeBL;
            }
        }
    }
}
