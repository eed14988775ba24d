/*
 * Specializes the shared ValeurCaracteristiqueMap for tiers, storing values in
 * Tiers_Caracteristique with key code_tct and sequence code CodeSequence.ValeurCaracteristique.
 */
using Dalrozo.Data.Mappings.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class TiersValeurCaracteristiqueMap : ValeurCaracteristiqueMap<TiersValeurCaracteristique>
    {
        public TiersValeurCaracteristiqueMap()
        {
            ToTable("Tiers_Caracteristique");
            CodeSequence = CodeSequence.ValeurCaracteristique;

            Property(vc => vc.Id).HasColumnName("code_tct");
            Property(vc => vc.TiersId).HasColumnName("code_tiers");

            // Unlike the other tiers links, this one fills the Tiers.Caracteristiques collection
            // from code_tiers.
            HasRequired(vc => vc.Tiers).WithMany(t => t.Caracteristiques).HasForeignKey(vc => vc.TiersId);
        }
    }
}
