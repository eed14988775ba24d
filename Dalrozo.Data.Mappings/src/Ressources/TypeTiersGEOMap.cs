/*
 * Maps TypeTiersWS to table Type_Tiers with a required key column code_type_tiers and a required
 * label of up to 50 characters.
 */
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class TypeTiersGEOMap : DalrozoEntityTypeConfiguration<TypeTiersWS>
    {
        public TypeTiersGEOMap()
        {
            ToTable("Type_Tiers");

            Property(i => i.Id).HasColumnName("code_type_tiers").IsRequired();

            Property(i => i.Libelle).HasColumnName("libelle").HasMaxLength(50).IsRequired();
        }
    }
}
