/*
 * Maps Couleur to the COULEUR table with upper-case column names and a 20-character limit on
 * Libelle.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class CouleurMap : DalrozoEntityTypeConfiguration<Couleur>
    {
        public CouleurMap()
        {
            ToTable("COULEUR");
            Property(i => i.Id)
                .HasColumnName("CODE_COULEUR");
            Property(i => i.Libelle)
                .HasColumnName("LIBELLE")
                .HasMaxLength(20);
        }
    }
}
