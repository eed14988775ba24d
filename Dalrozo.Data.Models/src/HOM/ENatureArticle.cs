using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Models.HOM
{
    /// <summary>
    /// Furniture and safety natures of an item model. Callers compare them with
    /// ArticleModele.NatureArticle, so they are NatureArticle constants rather than a separate
    /// enum; the values continue the powers of two of NatureArticle.
    /// </summary>
    public static class ENatureArticle
    {
        public const NatureArticle MOBILIER_ADMINISTRATIF = (NatureArticle)256;
        public const NatureArticle MOBILIER_SPECIAL = (NatureArticle)512;
        public const NatureArticle MOYEN_DE_SECOURS = (NatureArticle)1024;
    }
}
