/*
 * Maps HeureSupplementaire onto the Taux_heure_supp table, storing Taux in taux_heure_supp and
 * requiring both the rate and a label of at most 50 characters.
 */
using Dalrozo.Data.Models.References;

namespace Dalrozo.Data.Mappings.References
{
    public class HeureSupplementaireMap : DalrozoEntityTypeConfiguration<HeureSupplementaire>
    {
        public HeureSupplementaireMap()
        {
            ToTable("Taux_heure_supp");

            Property(i => i.Id).HasColumnName("code_heure_supp");
            Property(i => i.Taux).HasColumnName("taux_heure_supp").IsRequired();
            Property(i => i.Libelle).HasColumnName("libelle").HasMaxLength(50).IsRequired();
        }
    }
}
