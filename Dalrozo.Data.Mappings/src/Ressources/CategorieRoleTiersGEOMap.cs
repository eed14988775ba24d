/*
 * Maps CategorieRoleTiersWS to table Categorie_RoleTiers with a required key column code_cat and a
 * required label of up to 100 characters.
 */
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class CategorieRoleTiersGEOMap : DalrozoEntityTypeConfiguration<CategorieRoleTiersWS>
    {
        public CategorieRoleTiersGEOMap()
        {
            ToTable("Categorie_RoleTiers");
            Property(i => i.Id).HasColumnName("code_cat").IsRequired();
            Property(i => i.Libelle).HasColumnName("libelle").HasMaxLength(100).IsRequired();
        }
    }
}
