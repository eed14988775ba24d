/*
 * Holds the stock state of one article in one store. This covers an optional shelf location, the
 * quantities in stock, reserved and unusable, the min, max, capacity, reorder and alert
 * thresholds, and the dates and figures of the last receipt, issue and inventory.
 */
using Dalrozo.Data.Models.Achats;
using System;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalrozo.Data.Models.Magasins
{
    public class ArticleMagasin : Entity
    {
        #region Proprietes

        public int MagasinId { get; set; }
        public virtual Magasin Magasin { get; set; }

        public int ArticleId { get; set; }
        public virtual Article Article { get; set; }

        public int? MagasinLocalisationId { get; set; }
        public virtual MagasinLocalisation MagasinLocalisation { get; set; }
        /// <summary>
        /// Null when no location is linked or the location is not loaded. Otherwise it is the full
        /// label stored on MagasinLocalisation.
        /// </summary>
        public string LibelleLocalisation => MagasinLocalisation?.LibelleComplet;
        public decimal QuantiteEnStock { get; set; }
        public int StockMini { get; set; }
        public int StockMaxi { get; set; }
        public int CapaciteDeStockage { get; set; }
        public decimal QuantiteMiniDeReappro { get; set; }
        public decimal QuantiteNonUtilisable { get; set; }
        public decimal QuantiteReservee { get; set; }
        public DateTime? DateDerniereRentree { get; set; }
        public DateTime? DateDerniereSortie { get; set; }
        /// <summary>
        /// Values captured at the last inventory, kept apart from the live QuantiteEnStock.
        /// </summary>
        public DateTime? DateDernierInventaire { get; set; }
        public decimal QuantiteStockDernierInventaire { get; set; }
        public decimal PMPAuDernierInventaire { get; set; }
        public int SeuilAlerte { get; set; }
        public bool LocalisationParDefaut { get; set; }
        #endregion
    }
}
