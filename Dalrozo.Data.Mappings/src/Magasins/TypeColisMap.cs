/*
 * Maps TypeColis to referentiel_type_colis. These rows, which ReferentielColis references through
 * code_type_colis, need a Libelle of at most 20 characters.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class TypeColisMap : DalrozoEntityTypeConfiguration<TypeColis>
    {
        public TypeColisMap()
        {
            ToTable("referentiel_type_colis");

            Property(tc => tc.Id)
                .HasColumnName("code_type_colis");

            Property(tc => tc.Libelle)
                .HasColumnName("libelle")
                .IsRequired()
                .HasMaxLength(20);
        }
    }
}
