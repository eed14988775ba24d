/*
 * Maps per-user module settings onto Utilisateur_module, one row per user and module, each with a
 * required display order and visibility flag.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurModuleMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurModule>
    {
        public UtilisateurModuleMap()
        {
            ToTable("Utilisateur_module");

            // This composite key lets a module appear only once in a given user's list.
            HasKey(um => new { um.UtilisateurId, um.ModuleId });

            Property(i => i.UtilisateurId).HasColumnName("code_user").IsRequired();
            Property(i => i.ModuleId).HasColumnName("code_module").IsRequired();
            Property(i => i.Ordre).HasColumnName("ordre").IsRequired();
            Property(i => i.Visible).HasColumnName("visible").IsRequired();
        }
    }
}
