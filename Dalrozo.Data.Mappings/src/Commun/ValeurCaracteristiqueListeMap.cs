/*
 * Shared base for mappings of ValeurCaracteristiqueListe types. Every subclass maps
 * CaracteristiqueListeId to CODE_CV and requires it to reference a CaracteristiqueListe, whose own
 * key column is code_cv.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Mappings.Commun
{
    public abstract class ValeurCaracteristiqueListeMap<TEntityType> : EntityTypeConfiguration<TEntityType> where TEntityType : ValeurCaracteristiqueListe
    {
        public ValeurCaracteristiqueListeMap()
        {
            Property(vcl1 => vcl1.CaracteristiqueListeId).HasColumnName("CODE_CV");

            HasRequired(vcl1 => vcl1.CaracteristiqueListe).WithMany().HasForeignKey(vcl1 => vcl1.CaracteristiqueListeId);
        }
    }
}
