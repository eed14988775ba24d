/*
 * Maps CategorieArticle onto Categorie_Article as a key plus a label.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class CategorieArticleMap : DalrozoEntityTypeConfiguration<CategorieArticle>
    {
        public CategorieArticleMap()
        {
            ToTable("Categorie_Article");

            Property(d => d.Id).HasColumnName("code_ca");
            // Libelle maps to a NOT NULL column limited to 50 characters.
            Property(d => d.Libelle).HasColumnName("libelle").HasMaxLength(50).IsRequired();
        }
    }
}
