/*
 * Maps TypeAdresse onto Type_Adresse, assigning the TypeAdresse code sequence through the base
 * configuration and requiring TypeTiers, TypePatrimoine and Modifiable.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.References;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.References
{
    public class TypeAdresseMap : DalrozoEntityTypeConfiguration<TypeAdresse>
    {
        public TypeAdresseMap()
        {
            ToTable("Type_Adresse");
            CodeSequence = CodeSequence.TypeAdresse;

            Property(i => i.Id).HasColumnName("code_type_adresse");
            Property(i => i.Libelle).HasColumnName("libelle").HasMaxLength(400);
            // TypeTiers and TypePatrimoine are stored in the masq_type_tiers and
            // masq_type_patrimoine columns, not in columns named after the properties.
            Property(i => i.TypeTiers).HasColumnName("masq_type_tiers").IsRequired();
            Property(i => i.TypePatrimoine).HasColumnName("masq_type_patrimoine").IsRequired();
            Property(i => i.Modifiable).HasColumnName("modifiable").IsRequired();
        }
    }
}
