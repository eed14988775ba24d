/*
 * Maps BonInventaire onto MC13_BonInventaire with its key and a required state column.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Mappings.Configuration;
using Dalrozo.Data.Models.Mobilier;

namespace Dalrozo.Data.Mappings.Mobilier
{
    public class BonInventaireMap : DalrozoEntityTypeConfiguration<BonInventaire>
    {
        public BonInventaireMap()
        {
            ToTable("MC13_BonInventaire");

            Property(i => i.Id).HasColumnName("code_bin");

            // IsRequired keeps code_etat_inventaire NOT NULL even when EtatInventaire is of a
            // nullable type.
            Property(i => i.EtatInventaire)
                .HasColumnName("code_etat_inventaire")
                .IsRequired();
        }
    }
}
