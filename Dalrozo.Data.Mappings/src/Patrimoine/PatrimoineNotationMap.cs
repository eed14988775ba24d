/*
 * Maps PatrimoineNotation to PATRIMOINENOTATION and owns two child collections, Natures and
 * Caracteristiques, both joined back through code_pan.
 */
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class PatrimoineNotationMap : DalrozoEntityTypeConfiguration<PatrimoineNotation>
    {
        public PatrimoineNotationMap()
        {
            ToTable("PATRIMOINENOTATION");

            Property(pn => pn.Id).HasColumnName("code_pan").IsRequired();
            // These two columns carry no IsRequired, so their nullability follows their CLR types.
            Property(pn => pn.TypePatrimoine).HasColumnName("code_type_patrimoine");
            Property(pn => pn.CaracteristiqueId).HasColumnName("code_ct");

            //foreign key
            HasMany(pn => pn.Natures).WithRequired().HasForeignKey(pnn => pnn.PatrimoineNotationId);
            // WithRequired makes every characteristic row depend on a rating, and
            // PatrimoineNotationCaracteristiqueMap does not map this relationship itself.
            HasMany(pn => pn.Caracteristiques).WithRequired().HasForeignKey(pnc => pnc.PatrimoineNotationId);
        }
    }
}
