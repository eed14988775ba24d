/*
 * Maps a user's collectivite link onto Utilisateur_Collectivite, storing the collectivite under
 * code_tiers.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurCollectiviteMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurCollectivite>
    {
        public UtilisateurCollectiviteMap()
        {
            ToTable("Utilisateur_Collectivite");

            Property(x => x.UtilisateurId)
                .HasColumnName("code_user")
                .IsRequired();

            // Id carries the collectivite code. Unlike the magasin and nature activite maps, no
            // HasKey or relation is declared here.
            Property(x => x.Id)
                .HasColumnName("code_tiers")
                .IsRequired();
        }
    }
}
