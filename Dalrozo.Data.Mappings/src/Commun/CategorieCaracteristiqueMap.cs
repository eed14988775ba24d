/*
 * Maps CategorieCaracteristique, the category that every Caracteristique must reference through
 * code_cat, onto its table. The three masq_ columns are mapped as they stand, the label is capped
 * at 50 characters, and only ordre and factif are marked required.
 */
using Dalrozo.Data.Models.Commun;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Commun
{
    public class CategorieCaracteristiqueMap : DalrozoEntityTypeConfiguration<CategorieCaracteristique>
    {
        public CategorieCaracteristiqueMap()
        {
            ToTable("CategorieCaracteristique");
            Property(cc => cc.Id).HasColumnName("code_cat");
            Property(cc => cc.Libelle).HasColumnName("libelle").HasMaxLength(50);
            Property(cc => cc.TypeTiers).HasColumnName("masq_type_tiers");
            Property(cc => cc.TypePatrimoine).HasColumnName("masq_type_patrimoine");
            Property(cc => cc.TypeAutre).HasColumnName("masq_type_autre");
            Property(cc => cc.Ordre).HasColumnName("ordre").IsRequired();
            Property(cc => cc.Actif).HasColumnName("factif").IsRequired();
        }
    }
}
