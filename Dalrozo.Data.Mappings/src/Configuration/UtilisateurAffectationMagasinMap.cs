/*
 * Maps a user's magasin assignment onto UtilisateurAffectationMagasin and ties each row to a
 * required Magasin.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Magasins;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurAffectationMagasinMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurAffectationMagasin>
    {
        public UtilisateurAffectationMagasinMap()
        {
            ToTable("UtilisateurAffectationMagasin");

            Property(x => x.UtilisateurId)
                .HasColumnName("code_user")
                .IsRequired();

            Property(x => x.Id)
                .HasColumnName("code_magasin")
                .IsRequired();

            // In EF6 a required-to-optional relation makes the dependent's key its foreign key. So
            // Id (code_magasin) must match an existing Magasin, and each magasin has at most one
            // such row.
            HasRequired(x => x.Magasin)
                .WithOptional();
        }
    }
}
