/*
 * Maps Taille to the TAILLE table with upper-case column names, allowing 30 characters for Libelle
 * where Couleur allows 20.
 */
using Dalrozo.Data.Models.Magasins;

namespace Dalrozo.Data.Mappings.Magasins
{
    public class TailleMap : DalrozoEntityTypeConfiguration<Taille>
    {
        public TailleMap()
        {
            ToTable("TAILLE");
            Property(i => i.Id)
                .HasColumnName("CODE_TAILLE");
            Property(i => i.Libelle)
                .HasColumnName("LIBELLE")
                .HasMaxLength(30);
        }
    }
}
