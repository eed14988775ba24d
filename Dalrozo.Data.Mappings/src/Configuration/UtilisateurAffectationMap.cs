/*
 * Maps generic user assignments onto Utilisateur_affectation, each linking a user to an entity
 * code under a given assignment type.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurAffectationMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurAffectation>
    {
        public UtilisateurAffectationMap()
        {
            ToTable("Utilisateur_affectation");

            // With this three-part key one user can hold many assignments, but each entity code
            // only once per assignment type.
            HasKey(ua => new { ua.UtilisateurId, ua.AffectationType, ua.AffectationId });

            Property(ua => ua.UtilisateurId).HasColumnName("code_user").IsRequired();
            Property(ua => ua.AffectationType).HasColumnName("code_type_affectation").IsRequired();
            Property(ua => ua.AffectationId).HasColumnName("code_entite").IsRequired();
        }
    }
}
