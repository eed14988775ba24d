/*
 * Maps the AlerteLot entity onto the Utilisateur_AlerteLot table with Entity Framework's fluent
 * API. Whatever the AlerteMap base constructor configures runs first, and this constructor then
 * adds the key column and the required article-model link.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class AlerteLotMap : AlerteMap<AlerteLot>
    {
        public AlerteLotMap()
        {
            ToTable("Utilisateur_AlerteLot");

            Property(a => a.Id).HasColumnName("code_ual");

            // The required relationship below reuses this property as its foreign key, so
            // code_article_modele always holds an article model's key.
            Property(a => a.ArticleModeleId).HasColumnName("code_article_modele");

            // Article associé à cette alerte
            HasRequired(a => a.ArticleModele).WithMany().HasForeignKey(a => a.ArticleModeleId);
        }
    }
}
