/*
 * Maps per-user parameters onto UTILISATEUR_PARAMETRE. The composite key on user code and
 * parameter type lets each user hold at most one value for each parameter type.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class ParametresUtilisateurMap : DalrozoTimeStampedEntityTypeConfiguration<ParametresUtilisateur>
    {
        public ParametresUtilisateurMap()
        {
            ToTable("UTILISATEUR_PARAMETRE");
            HasKey(a => new {a.CodeUser, a.TypeParameter });

            Property(i => i.CodeUser).HasColumnName("CODE_USER");
            Property(i => i.TypeParameter).HasColumnName("CODE_TYPE_PARAMETRE");
            Property(i => i.Parameter).HasColumnName("PARAMETRE");
        }
    }
}
