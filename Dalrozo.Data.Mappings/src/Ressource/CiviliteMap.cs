/*
 * Maps Civilite to table CIVILITES and gives every property an explicit column name; the label and
 * the active flag are required, and the three text columns are capped at 50, 100 and 150
 * characters.
 */
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressource
{
    public class CiviliteMap : DalrozoEntityTypeConfiguration<Civilite>
    {
        public CiviliteMap()
        {
            ToTable("CIVILITES");

            Property(c => c.Id).HasColumnName("CODE_CIVILITE");

            // On save, EF validation rejects a null label or one longer than 50 characters.
            Property(c => c.ContactTitleLabel)
                .HasColumnName("CONTACT_TITLE_LABEL")
                .HasMaxLength(50)
                .IsRequired();

            Property(c => c.ContactTitleIndex)
                .HasColumnName("CONTACT_TITLE_INDEX")
                .HasMaxLength(100);

            Property(c => c.ContactTitleDecription)
                .HasColumnName("CONTACT_TITLE_DESCRIPTION")
                .HasMaxLength(150);

            Property(c => c.ContactTitleActive)
                .HasColumnName("CONTACT_TITLE_ACTIVE")
                .IsRequired();
        }
    }
}
