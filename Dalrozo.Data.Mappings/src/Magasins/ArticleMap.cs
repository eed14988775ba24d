/*
 * Maps the Article entity onto the ARTICLE table and wires its lookups. Size, colour and packaging
 * are optional links, and the article model is mandatory. Article is also the principal of its
 * ArticleMagasins collection, whose rows must each point back to one article.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class ArticleMap : DalrozoEntityTypeConfiguration<Article>
    {
        public ArticleMap()
        {
            ToTable("ARTICLE");
            // Primary Key
            Property(i => i.Id).HasColumnName("CODE_ARTICLE");
            // Properties
            Property(i => i.Numero).HasColumnName("NUMERO_ARTICLE").HasMaxLength(20);

            Property(i => i.TailleId).HasColumnName("CODE_TAILLE");
            // HasOptional with a foreign key lets TailleId hold null, so an article may have no
            // size. Couleur and ConditionnementArticle below follow the same rule.
            HasOptional(i => i.Taille).WithMany().HasForeignKey(i => i.TailleId);

            Property(i => i.CouleurId).HasColumnName("CODE_COULEUR");
            HasOptional(i => i.Couleur).WithMany().HasForeignKey(i => i.CouleurId);

            Property(i => i.ConditionnementArticleId).HasColumnName("CODE_CONDITIONNEMENT");
            HasOptional(i => i.ConditionnementArticle).WithMany().HasForeignKey(i => i.ConditionnementArticleId);

            // IsRequired marks the sale price as non-nullable in the model, so a save without a
            // value fails validation.
            Property(i => i.PrixDeVente).HasColumnName("prix_de_vente").IsRequired();

            Property(i => i.ArticleModeleId).HasColumnName("CODE_ARTICLE_MODELE");
            // Every article must belong to exactly one article model.
            HasRequired(i => i.ArticleModele).WithMany().HasForeignKey(i => i.ArticleModeleId);

            Property(i => i.Archivage).HasColumnName("ARCHIVAGE");

            // This names the inverse navigation m.Article, so both sides describe one
            // relationship. No foreign key is named here, so Entity Framework picks the key column
            // on the child by its own conventions.
            HasMany(i => i.ArticleMagasins).WithRequired(m => m.Article);
        }
    }
}
