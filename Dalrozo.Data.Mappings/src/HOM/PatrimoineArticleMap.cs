/*
 * Maps PatrimoineArticle to the PatrimoineArticle table with its Affecte, Desinvesti and
 * Inventorie flags, a required Article through code_article and an optional ArticleMagasin through
 * code_am.
 */
using Dalrozo.Data.Models.HOM;
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.HOM
{
	public class PatrimoineArticleMap : DalrozoEntityTypeConfiguration<PatrimoineArticle>
	{
		public PatrimoineArticleMap()
		{
			ToTable("PatrimoineArticle");

			Property(pa => pa.ArticleId).HasColumnName("code_article");
			Property(pa => pa.Affecte).HasColumnName("affecte");
			Property(pa => pa.Desinvesti).HasColumnName("desinvesti");
			Property(pa => pa.Inventorie).HasColumnName("inventorie");
			// IsOptional matches the HasOptional link below, so code_am may be null when the
			// article has no ArticleMagasin.
			Property(pa => pa.ArticleMagasinId).HasColumnName("code_am").IsOptional();

			HasRequired(pa => pa.Article).WithMany().HasForeignKey(i => i.ArticleId);
			HasOptional(pa => pa.ArticleMagasin).WithMany().HasForeignKey(i => i.ArticleMagasinId);
		}
	}
}
