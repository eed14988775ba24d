/*
 * Maps a user's link to a tiers in a given role onto UtilisateurAffectationTiers.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurAffectationTiersMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurAffectationTiers>
    {
        public UtilisateurAffectationTiersMap()
        {
            ToTable("UtilisateurAffectationTiers");

            // With a three-part key, the same user and tiers may appear once per role. For
            // example, user 5 with tiers 12 under roles 1 and 2 gives two rows.
            HasKey(uat => new { uat.UtilisateurId, uat.TiersId, uat.RoleId });

            Property(uat => uat.UtilisateurId)
                .HasColumnName("code_user")
                .IsRequired();

            Property(uat => uat.TiersId)
                .HasColumnName("code_tiers")
                .IsRequired();

            Property(uat => uat.RoleId)
                .HasColumnName("code_role")
                .IsRequired();
        }
    }
}
