/*
 * Maps ConditionnementArticle, the packaging lookup used by Article, onto CONDITIONNEMENT_ARTICLE
 * with a key and a label capped at 50 characters.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class ConditionnementArticleMap : DalrozoEntityTypeConfiguration<ConditionnementArticle>
    {
        public ConditionnementArticleMap()
        {
            ToTable("CONDITIONNEMENT_ARTICLE");
            // Primary Key
            Property(i => i.Id).HasColumnName("CODE_CONDITIONNEMENT");
            // Properties
            Property(i => i.Libelle).HasColumnName("LIBELLE").HasMaxLength(50);
        }
    }
}
