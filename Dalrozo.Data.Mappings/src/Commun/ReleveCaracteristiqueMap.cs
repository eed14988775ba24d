/*
 * Shared base for mappings of entity types derived from ReleveCaracteristique. Each concrete
 * subclass inherits a required link to one ValeurCaracteristiqueReleve through CODE_CRELEVE, the
 * same column that entity uses as its key.
 */
using Dalrozo.Data.Models.Commun;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Commun
{
    public abstract class ReleveCaracteristiqueMap<TEntityType> : EntityTypeConfiguration<TEntityType> where TEntityType : ReleveCaracteristique
    {
        public ReleveCaracteristiqueMap()
        {
            Property(vcl1 => vcl1.ValeurCaracteristiqueReleveId).HasColumnName("CODE_CRELEVE");

            HasRequired(vcl1 => vcl1.ValeurCaracteristiqueReleve).WithMany().HasForeignKey(vcl1 => vcl1.ValeurCaracteristiqueReleveId);
        }
    }
}
