/*
 * Maps Photo rows in the Photos table. Each row holds the image column plus keys tying a photo to
 * a patrimoine, a tiers, an article model, a user and a domain, family, subfamily and category.
 */
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Mappings.Commun
{
    public class PhotoMap : DalrozoEntityTypeConfiguration<Photo>
    {
        public PhotoMap()
        {
            ToTable("Photos");

            Property(x => x.Id).HasColumnName("code_photo");
            // This is the same foreign key that PatrimoineMap configures from the Patrimoine side
            // through its Photos collection.
            Property(x => x.PatrimoineId).HasColumnName("code_pa");
            Property(x => x.TiersId).HasColumnName("code_tiers");
            Property(x => x.ArticleModeleId).HasColumnName("code_article_modele");
            Property(x => x.UserId).HasColumnName("code_user");
            // The Image property is stored in the column named photo.
            Property(x => x.Image).HasColumnName("photo");
            Property(x => x.DomaineId).HasColumnName("code_domaine");
            Property(x => x.DomaineId).HasColumnName("code_domaine");
            Property(x => x.FamilleId).HasColumnName("code_famille");
            Property(x => x.SousFamilleId).HasColumnName("code_sous_famille");
            Property(x => x.CategorieArticleId).HasColumnName("code_categorie");
        }
    }
}
