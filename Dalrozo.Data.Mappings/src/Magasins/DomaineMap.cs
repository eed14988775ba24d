/*
 * Maps Domaine, the required top-level grouping of ArticleModele, onto the Domaine table with its
 * key and label.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class DomaineMap : DalrozoEntityTypeConfiguration<Domaine>
    {
        public DomaineMap()
        {
            ToTable("Domaine");

            //Primary Key
            Property(d => d.Id).HasColumnName("code_domaine");

            // Properties
            Property(d => d.Libelle).HasColumnName("libelle").HasMaxLength(50).IsRequired();
        }
    }
}
