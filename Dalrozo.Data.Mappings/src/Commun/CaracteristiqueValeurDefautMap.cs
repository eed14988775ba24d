/*
 * Maps default characteristic values to table CaracteristiqueValeurDefaut, keyed by code_ed_ct.
 * Each row links a required characteristic, and optionally a list entry, to default numeric, date
 * or text values.
 */
namespace Dalrozo.Data.Mappings.Commun
{
    using System.Data.Entity.ModelConfiguration;
    using Dalrozo.Data.Models.Commun;

    public class CaracteristiqueValeurDefautMap : DalrozoEntityTypeConfiguration<CaracteristiqueValeurDefaut>
    {
        public CaracteristiqueValeurDefautMap()
        {
            ToTable("CaracteristiqueValeurDefaut");

            Property(cvd => cvd.Id).HasColumnName("code_ed_ct");
            // ElementDeclaratifId is a plain column, and this map sets up no navigation for it.
            Property(cvd => cvd.ElementDeclaratifId).HasColumnName("code_ed");
            Property(cvd => cvd.CaracteristiqueId).HasColumnName("code_ct").IsRequired();
            HasRequired(cvd => cvd.Caracteristique).WithMany().HasForeignKey(cvd => cvd.CaracteristiqueId);
            
            // These are the same value properties that ValeurCaracteristiqueMap maps, but they
            // come from columns ending in _defaut. That is why this class configures them itself
            // instead of deriving from that map.
            Property(vc => vc.CaracteristiqueListeId).HasColumnName("code_cv_defaut");
            HasOptional(vc => vc.CaracteristiqueListe).WithMany().HasForeignKey(vc => vc.CaracteristiqueListeId);

            Property(vc => vc.ValeurNumerique).HasColumnName("valeur_numerique_defaut");
            Property(vc => vc.ValeurDate).HasColumnName("valeur_date_defaut");
            Property(vc => vc.ValeurTexte).HasColumnName("valeur_text_defaut").HasMaxLength(4000);
        }
    }
}
