/*
 * Maps ValeurCaracteristiqueListeReleve, a link between a Releve and a CaracteristiqueListe, to
 * VALEURCARACTRELEVELISTE with uppercase column names.
 */
using Dalrozo.Data.Models.Commun;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class ValeurCaracteristiqueReleveListeMap : EntityTypeConfiguration<ValeurCaracteristiqueListeReleve>
    {
        public ValeurCaracteristiqueReleveListeMap()
        {
            ToTable("VALEURCARACTRELEVELISTE");

            // The composite key stores each Releve and CaracteristiqueListe pairing once.
            HasKey(vcrl => new { vcrl.ReleveId, vcrl.CaracteristiqueListeId });
            Property(vcrl => vcrl.ReleveId).HasColumnName("CODE_CRELEVE").IsRequired();
            Property(vcrl => vcrl.CaracteristiqueListeId).HasColumnName("CODE_CV").IsRequired();

            // Both relationships are required and add no collection to the related entities.
            HasRequired(vcrl => vcrl.Releve).WithMany().HasForeignKey(vcrl => vcrl.ReleveId);
            HasRequired(vcrl => vcrl.CaracteristiqueListe).WithMany().HasForeignKey(vcrl => vcrl.CaracteristiqueListeId);
        }
    }
}
