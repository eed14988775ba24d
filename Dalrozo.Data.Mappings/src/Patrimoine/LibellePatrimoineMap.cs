/*
 * Maps LibellePatrimoine to LIBELLEPATRIMOINE with a type, an active flag and a label of up to 100
 * characters. Its detail rows are exposed as the Details collection, and each detail is required
 * to carry the parent's code_lp.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class LibellePatrimoineMap : DalrozoEntityTypeConfiguration<LibellePatrimoine>
    {
        public LibellePatrimoineMap()
        {

            ToTable("LIBELLEPATRIMOINE");
            // This is a different CodeSequence value from the one LibellePatrimoineDetailMap sets
            // for its details.
            CodeSequence = CodeSequence.RHLPTypePatrimoine;

            //key properties
            Property(x => x.Id).HasColumnName("code_lp");

            //required properties
            Property(x => x.TypePatrimoine).HasColumnName("code_type_patrimoine").IsRequired();
            Property(x => x.Actif).HasColumnName("active").IsRequired();
            // A label longer than 100 characters exceeds the mapped column length.
            Property(x => x.Libelle).HasColumnName("libelle").HasMaxLength(100).IsRequired();

            //foreign key
            HasMany<LibellePatrimoineDetail>(x => x.Details).WithRequired().HasForeignKey(x => x.LibellePatrimoineId);
        }
    }
}
