/*
 * Maps a characteristic reading onto VALEURCARACTERISTIQUERELEVE and assigns its CodeSequence
 * value on the shared base configuration. A reading has three typed value columns (a number, text
 * up to 4000 characters and a date), may point to a list value through CODE_CV and owns a
 * collection of list-value readings. Its key column CODE_CRELEVE is the one that readings derived
 * from ReleveCaracteristique use to reference it.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Mappings.Commun
{
    public class ValeurCaracteristiqueReleveMap : DalrozoEntityTypeConfiguration<ValeurCaracteristiqueReleve>
    {
        public ValeurCaracteristiqueReleveMap()
        {
            CodeSequence = Models.Configuration.CodeSequence.VALEUR_CARACTERISTIQUE_RELEVE;
            ToTable("VALEURCARACTERISTIQUERELEVE");
            Property(vcr => vcr.Id).HasColumnName("CODE_CRELEVE").IsRequired();
            Property(vcr => vcr.DateReleve).HasColumnName("DATE_RELEVE");
            Property(vcr => vcr.ValeurNumerique).HasColumnName("VALEUR_NUMERIQUE");
            Property(vcr => vcr.ValeurTexte).HasColumnName("VALEUR_TEXT").HasMaxLength(4000);
            Property(vcr => vcr.ValeurDate).HasColumnName("VALEUR_DATE");
            Property(vcr => vcr.CaracteristiqueListeId).HasColumnName("CODE_CV");
            Property(vcr => vcr.PatrimoineElementDeclaratifId).HasColumnName("CODE_EDA_REF");

            
            // WithOptional makes ReleveId on each child nullable, so a list-value reading can
            // exist without a parent reading, and the children get no navigation back to it.
            HasMany(vcr => vcr.ValeurCaracteristiqueListeReleves).WithOptional().HasForeignKey(vcrl => vcrl.ReleveId);
            // Because the link is optional, CaracteristiqueListeId may be null, and the list value
            // then keeps no collection of readings.
            HasOptional(vcr => vcr.CaracteristiqueListe).WithMany().HasForeignKey(vc => vc.CaracteristiqueListeId);

        }
    }
}
