/*
 * Maps the AlerteControleTiers entity to its table with Entity Framework's fluent configuration.
 * It renames three id columns and ties the user and tiers ids to required navigation properties,
 * while TypePatrimoineId stays a plain column.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class AlerteControleTiersMap : DalrozoEntityTypeConfiguration<AlerteControleTiers>
    {
        public AlerteControleTiersMap()
        {
            // Key column is not mapped here and keeps whatever the Dalrozo base configuration
            // gives it.
            ToTable("AlerteControleTiers");

            Property(a => a.UserId).HasColumnName("code_user");
            Property(a => a.TiersId).HasColumnName("code_tiers");
            Property(a => a.TypePatrimoineId).HasColumnName("code_type_patrimoine");

            // HasRequired means each alert must reference a user and a tiers, and WithMany()
            // without an argument adds no collection on either related entity.
            HasRequired(a => a.User).WithMany().HasForeignKey(a => a.UserId);
            HasRequired(a => a.Tiers).WithMany().HasForeignKey(a => a.TiersId);
        }
    }
}
