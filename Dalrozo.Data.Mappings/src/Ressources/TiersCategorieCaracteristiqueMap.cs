/*
 * Maps TiersCategorieCaracteristique to the link table CategorieCaract_Tiers, where each row
 * requires one CategorieCaracteristique and one Tiers; no sequence code is set here.
 */
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class TiersCategorieCaracteristiqueMap : DalrozoEntityTypeConfiguration<TiersCategorieCaracteristique>
    {
        public TiersCategorieCaracteristiqueMap()
        {
            ToTable("CategorieCaract_Tiers");
            Property(c => c.Id).HasColumnName("code_cattiers");
            Property(c => c.CategorieCaracteristiqueId).HasColumnName("code_cat");
            Property(c => c.TiersId).HasColumnName("code_tiers");

            // WithMany() declares no back collection on either side.
            HasRequired(c => c.CategorieCaracteristique).WithMany().HasForeignKey(c => c.CategorieCaracteristiqueId);
            HasRequired(c => c.Tiers).WithMany().HasForeignKey(c => c.TiersId);
        }
    }
}
