using System;

namespace Dalrozo.Data.Models.Magasins
{
    /// <summary>
    /// Batch of a store item, with its number and optional expiry date.
    /// </summary>
    public class ArticleLot : Entity
    {
        #region Proprietes

        public int ArticleMagasinId { get; set; }
        public virtual ArticleMagasin ArticleMagasin { get; set; }

        public string Numero { get; set; }

        public DateTime? DatePeremption { get; set; }

        #endregion
    }
}
