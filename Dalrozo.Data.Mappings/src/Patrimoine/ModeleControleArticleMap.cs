/*
 * Maps the ModeleControle_Article join table linking a control model to an article model. It uses
 * a timestamped base configuration and a composite key on both ids.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class ModeleControleArticleMap : DalrozoTimeStampedEntityTypeConfiguration<ModeleControleArticle>
    {
        public ModeleControleArticleMap()
        {
            ToTable("ModeleControle_Article");

            // The two-part key lets each model and article pair be stored only once.
            HasKey(mcoa => new { mcoa.ModeleControleId, mcoa.ArticleModeleId });
            Property(mcoa => mcoa.ModeleControleId).HasColumnName("code_mco").IsRequired();
            Property(mcoa => mcoa.ArticleModeleId).HasColumnName("code_article_modele").IsRequired();

            // Both relationships are required and declare no collection on the other side.
            HasRequired(pa => pa.ModeleControle).WithMany().HasForeignKey(i => i.ModeleControleId);
            HasRequired(pa => pa.ArticleModele).WithMany().HasForeignKey(i => i.ArticleModeleId);
        }
    }
}
