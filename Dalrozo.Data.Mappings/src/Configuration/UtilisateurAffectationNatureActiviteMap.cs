/*
 * Maps a user's nature activite assignment onto UtilisateurAffectationNatAct, with the same shape
 * as the magasin assignment map.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.References;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurAffectationNatureActiviteMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurAffectationNatureActivite>
    {
        public UtilisateurAffectationNatureActiviteMap()
        {
            ToTable("UtilisateurAffectationNatAct");

            Property(x => x.UtilisateurId)
                .HasColumnName("code_user")
                .IsRequired();

            Property(x => x.Id)
                .HasColumnName("code_nature_activite")
                .IsRequired();

            // This key-sharing one-to-zero-or-one relation makes code_nature_activite both key and
            // foreign key, so there is one assignment row per NatureActivite.
            HasRequired(x => x.NatureActivite)
                .WithOptional();
        }
    }
}
