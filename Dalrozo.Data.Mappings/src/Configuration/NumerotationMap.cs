/*
 * Maps numbering counters onto the NUMEROTATION table, where each row holds a last number with its
 * year, month, optional prefix and length, plus a type code.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class NumerotationMap : DalrozoEntityTypeConfiguration<Numerotation>
    {
        public NumerotationMap()
        {
            ToTable("NUMEROTATION");
                        
            // Id is stored in TYPE_NUMEROTATION, while TypeNumerotation goes to the separate
            // code_type_numerotation column; the names are alike but the columns differ.
            Property(n => n.Id).HasColumnName("TYPE_NUMEROTATION").IsRequired();
            Property(n => n.Libelle).HasColumnName("LIBELLE_NUMEROTATION").HasMaxLength(50);
            Property(n => n.DernierNumero).HasColumnName("DERNIER_NUMERO").IsRequired();
            Property(n => n.Annee).HasColumnName("ANNEE").IsRequired();
            Property(n => n.Mois).HasColumnName("MOIS").IsRequired();
            // The prefix holds at most three characters.
            Property(n => n.Prefix).HasColumnName("PREFIX").HasMaxLength(3);
            Property(n => n.LongueurNumero).HasColumnName("LONGUEUR_NUMERO");
            Property(n => n.TypeNumerotation).HasColumnName("code_type_numerotation").IsRequired();
        }
    }
}
