/*
 * Maps RoleTiersWS onto the Role_Tiers table. Each role's code, category code, label of at most
 * 100 characters and two mask values are required.
 */
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class RoleTiersGEOMap : DalrozoEntityTypeConfiguration<RoleTiersWS>
    {
        public RoleTiersGEOMap()
            : base()
        {
            ToTable("Role_Tiers");

            Property(i => i.Id).HasColumnName("code_role").IsRequired();
            // No relation is configured for code_cat or the two mask columns, so they are plain
            // columns here.
            Property(i => i.CategorieRoleTiersId).HasColumnName("code_cat").IsRequired();
            Property(i => i.Libelle).HasColumnName("libelle").HasMaxLength(100).IsRequired();
            Property(i => i.MasqTypeTiers).HasColumnName("masq_type_tiers").IsRequired();
            Property(i => i.MasqTypePatrimoine).HasColumnName("masq_type_patrimoine").IsRequired();
        }
    }
}
