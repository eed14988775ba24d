/*
 * Maps named sequence counters onto the SEQUENCES table, declaring the single-column key
 * explicitly.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class SequenceMap : DalrozoEntityTypeConfiguration<Sequence>
    {
        public SequenceMap()
        {
            ToTable("SEQUENCES");
            HasKey(s => s.Id);

            Property(i => i.Id).HasColumnName("CODE_SEQUENCE").IsRequired();
            Property(i => i.Libelle).HasColumnName("LIBELLE").HasMaxLength(32).IsRequired();
            Property(i => i.DernierNumero).HasColumnName("DERNIER_NUMERO").IsRequired();
            // TimeStamp is mapped here directly to the required UPSIZE_TS column.
            Property(i => i.TimeStamp).HasColumnName("UPSIZE_TS").IsRequired();
        }
    }
}
