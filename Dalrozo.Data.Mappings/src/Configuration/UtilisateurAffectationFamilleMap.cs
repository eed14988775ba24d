/*
 * Maps user-to-family assignments onto UtilisateurAffectationFamille. Id stores the family code
 * and UtilisateurId stores the user code.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurAffectationFamilleMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurAffectationFamille>
    {
        public UtilisateurAffectationFamilleMap()
        {
            ToTable("UtilisateurAffectationFamille");

            Property(i => i.Id).HasColumnName("code_famille");
            Property(i => i.UtilisateurId).HasColumnName("code_user");
        }
    }
}
