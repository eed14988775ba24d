using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Models.HOM
{
    /// <summary>
    /// Asset tracked from a store item (clothing, tools, equipment); the concrete kinds fix the
    /// asset type.
    /// </summary>
    public abstract class PatrimoineArticle : Patrimoine.Patrimoine, Ressources.Extendeds.PatrimoineProxy
    {
        #region Proprietes

        public int ArticleId { get; set; }
        public virtual Article Article { get; set; }

        /// <summary>
        /// Nullable: set while the item sits in a store.
        /// </summary>
        public int? ArticleMagasinId { get; set; }
        public virtual ArticleMagasin ArticleMagasin { get; set; }

        public bool Affecte { get; set; }

        public bool Desinvesti { get; set; }

        public bool Inventorie { get; set; }

        #endregion
    }
}
