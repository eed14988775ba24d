/*
 * Maps Signature to the Signature table and sets its CodeSequence. Data goes into the required
 * signature column.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class SignatureMap : DalrozoEntityTypeConfiguration<Signature>
    {
        public SignatureMap()
        {
            ToTable("Signature");
            CodeSequence = CodeSequence.Signature;
            Property(s => s.Id)
                .HasColumnName("code_signature");
            Property(s => s.Data)
                .HasColumnName("signature")
                .IsRequired();
            // Only Data is marked required; Date gets no nullability rule here, so its CLR type
            // decides.
            Property(s => s.Date)
                .HasColumnName("date_signature");
        }
    }
}
