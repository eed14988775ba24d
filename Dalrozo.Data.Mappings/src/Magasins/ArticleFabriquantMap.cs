/*
 * Maps the ArticleFabriquant entity onto the ARTICLE_FABRIQUANT table through the Entity Framework
 * fluent API, giving each property its column name. Each row is tied to exactly one manufacturer
 * third party and one article, and both links are mandatory.
 */
using Dalrozo.Data.Models.Magasins;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class ArticleFabriquantMap : DalrozoEntityTypeConfiguration<ArticleFabriquant>
    {
        public ArticleFabriquantMap()
        {
            ToTable("ARTICLE_FABRIQUANT");
            // Primary Key
            Property(i => i.Id).HasColumnName("CODE_AFAB");
            // Properties
            Property(i => i.ReferenceFabriquant).HasColumnName("REFERENCE_FABRIQUANT").HasMaxLength(20);

            Property(i => i.TiersFabriquantId).HasColumnName("CODE_TIERS_FABRIQUANT");
            // WithMany() with no argument makes this a required many-to-one link that has no
            // collection on the third-party side, so the model can only reach it from this entity.
            HasRequired(i => i.TiersFabriquant).WithMany().HasForeignKey(i => i.TiersFabriquantId);

            Property(i => i.ArticleId).HasColumnName("CODE_ARTICLE");
            HasRequired(i => i.Article).WithMany().HasForeignKey(i => i.ArticleId);

            // Unlike ReferenceFabriquant, this column gets no maximum length, so Entity Framework
            // does not check its length before saving.
            Property(i => i.ReferenceFabriquantConseille).HasColumnName("REFERENCE_FABRIQUANT_CONSEILLE");
        }
    }
}
