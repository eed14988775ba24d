/*
 * Maps a user's assignment to a liste patrimoine onto UtilisateurAffectationListPat. Rows are
 * keyed by user and list, and the list type is stored alongside as a required column.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurAffectationListePatrimoineMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurAffectationListePatrimoine>
    {
        public UtilisateurAffectationListePatrimoineMap()
        {
            ToTable("UtilisateurAffectationListPat");

            // The type column is not part of the key, so the same user and list cannot appear
            // twice with different types.
            HasKey(ua => new { ua.UtilisateurId, ua.ListePatrimoineId });

            Property(ua => ua.UtilisateurId)
                .HasColumnName("code_user")
                .IsRequired();

            Property(ua => ua.ListePatrimoineId)
                .HasColumnName("code_lip")
                .IsRequired();

            Property(ua => ua.TypeListePatrimoine)
                .HasColumnName("code_type_liste")
                .IsRequired();
        }
    }
}
