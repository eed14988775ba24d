/*
 * Maps user-to-domain assignments onto UtilisateurAffectationDomaine. Id stores the domain code
 * and UtilisateurId stores the user code.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurAffectationDomaineMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurAffectationDomaine>
    {
        public UtilisateurAffectationDomaineMap()
        {
            ToTable("UtilisateurAffectationDomaine");

            Property(i => i.Id).HasColumnName("code_domaine");
            Property(i => i.UtilisateurId).HasColumnName("code_user");
        }
    }
}
