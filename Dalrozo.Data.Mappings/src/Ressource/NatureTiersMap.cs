/*
 * Maps NatureTiers to table Nature_Tiers with sequence code CodeSequence.NatureTiers; the label
 * and the number are strings of at most 50 characters and are not marked required.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressource
{
    public class NatureTiersMap : DalrozoEntityTypeConfiguration<NatureTiers>
    {
        public NatureTiersMap()
        {
            ToTable("Nature_Tiers");

            CodeSequence = CodeSequence.NatureTiers;

            Property(c => c.Id).HasColumnName("code_nature_tiers");

            Property(c => c.Libelle)
                .HasColumnName("libelle")
                .HasMaxLength(50);

            Property(c => c.Numero)
                .HasColumnName("numero")
                .HasMaxLength(50);

            // The type code in code_type_tiers is the one column this mapping requires.
            Property(c => c.TypeTiers)
                .HasColumnName("code_type_tiers")
                .IsRequired();
        }
    }
}
