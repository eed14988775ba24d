/*
 * Maps a user's type patrimoine assignment onto UtilisateurAffectationTypPat, mirroring the nature
 * patrimoine map, with code_uatp as identifier.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurAffectationTypePatrimoineMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurAffectationTypePatrimoine>
    {
        public UtilisateurAffectationTypePatrimoineMap()
        {
            ToTable("UtilisateurAffectationTypPat");

            Property(i => i.Id)
                .HasColumnName("code_uatp");

            Property(ua => ua.UtilisateurId)
                .HasColumnName("code_user")
                .IsRequired();

            // Unlike the nature map, this patrimoine column comes from a TypePatrimoine property
            // rather than an Id, and it is required.
            Property(ua => ua.TypePatrimoine)
                .HasColumnName("code_type_patrimoine")
                .IsRequired();

            // Marked optional, so code_tiers may be null while fsans_collectivite must always hold
            // a value.
            Property(ua => ua.CollectiviteId)
                .HasColumnName("code_tiers")
                .IsOptional();

            Property(ua => ua.SansCollectivite)
                .HasColumnName("fsans_collectivite")
                .IsRequired();
        }
    }
}
