/*
 * Maps a user's nature patrimoine assignment onto UtilisateurAffectationNatPat. Each row has its
 * own code_uanp identifier, an optional collectivite and a required flag column.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurAffectationNaturePatrimoineMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurAffectationNaturePatrimoine>
    {
        public UtilisateurAffectationNaturePatrimoineMap()
        {
            ToTable("UtilisateurAffectationNatPat");

            // Unlike the composite-key maps, no HasKey is set here, so nothing in this mapping
            // stops two rows for the same user and nature patrimoine.
            Property(i => i.Id)
                .HasColumnName("code_uanp");

            Property(ua => ua.UtilisateurId)
                .HasColumnName("code_user")
                .IsRequired();

            Property(ua => ua.NaturePatrimoineId)
                .HasColumnName("code_nature_patrimoine")
                .IsRequired();

            // Marked optional, so code_tiers is a nullable column.
            Property(ua => ua.CollectiviteId)
                .HasColumnName("code_tiers")
                .IsOptional();

            Property(ua => ua.SansCollectivite)
                .HasColumnName("fsans_collectivite")
                .IsRequired();
        }
    }
}
