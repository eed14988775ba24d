/*
 * Describes an article's stock in one magasin: quantities in stock, reserved and unusable,
 * thresholds, capacity, dates of the last movements and inventory, and an optional storage
 * location. The magasin and the article are required ids, each paired with a navigation object.
 */
using AutoMapper;
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.DTOs.Odata.Stock
{
    [AutoMapper(typeof(ArticleMagasin))]
    public class ArticleMagasinOdataDTO : DTO
    {
        public int MagasinId { get; set; }
        public virtual MagasinOdataDTO Magasin { get; set; }
        public int ArticleId { get; set; }
        public virtual ArticleOdataDTO Article { get; set; }
        public int? MagasinLocalisationId { get; set; }
        public virtual MagasinLocalisationOdataDTO MagasinLocalisation { get; set; }
        /// <summary>
        /// Read-only. It returns the location's complete label, or null when MagasinLocalisation is
        /// null, so reading it never throws when the navigation is unset.
        /// </summary>
        public string LibelleLocalisation
        {
            get
            {
                if (MagasinLocalisation != null)
                    return MagasinLocalisation.LibelleComplet;
                else
                    return null;
            }
        }
        /// <summary>
        /// The stock quantities are decimal, while StockMini, StockMaxi, CapaciteDeStockage and
        /// SeuilAlerte are whole numbers.
        /// </summary>
        public decimal QuantiteEnStock { get; set; }
        public int StockMini { get; set; }
        public int StockMaxi { get; set; }
        public int CapaciteDeStockage { get; set; }
        public decimal QuantiteMiniDeReappro { get; set; }
        public decimal QuantiteNonUtilisable { get; set; }
        public decimal QuantiteReservee { get; set; }
        public System.DateTime? DateDerniereRentree { get; set; }
        public System.DateTime? DateDerniereSortie { get; set; }
        public System.DateTime? DateDernierInventaire { get; set; }
        public decimal QuantiteStockDernierInventaire { get; set; }
        public decimal PMPAuDernierInventaire { get; set; }
        public int SeuilAlerte { get; set; }
        public bool LocalisationParDefaut { get; set; }
    }
}
