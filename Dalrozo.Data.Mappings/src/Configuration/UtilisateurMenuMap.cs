/*
 * Maps per-user menu entries onto Utilisateur_menu, keyed by user, module, menu and function, with
 * a required mask value on each entry.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurMenuMap : DalrozoTimeStampedEntityTypeConfiguration<UtilisateurMenu>
    {
        public UtilisateurMenuMap()
        {
            ToTable("Utilisateur_menu");

            // This key has the same four parts as the Groupe_menu_masque key, with the user code
            // in place of the group code, but no foreign key to the user is configured here.
            HasKey(um => new { um.UtilisateurId, um.ModuleId, um.MenuId, um.FunctionId });

            Property(i => i.UtilisateurId).HasColumnName("code_user").IsRequired();
            Property(i => i.ModuleId).HasColumnName("code_module").IsRequired();
            Property(i => i.MenuId).HasColumnName("code_menu").IsRequired();
            Property(i => i.FunctionId).HasColumnName("code_fonction").IsRequired();
            Property(i => i.Masque).HasColumnName("masque").IsRequired();
        }
    }
}
