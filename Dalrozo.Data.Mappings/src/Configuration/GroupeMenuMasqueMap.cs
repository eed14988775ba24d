/*
 * Maps group-level menu masks onto Groupe_menu_masque, where each row is identified by group,
 * module, menu and function together and must refer to an existing Groupe.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class GroupeMenuMasqueMap : DalrozoTimeStampedEntityTypeConfiguration<GroupeMenuMasque>
    {
        public GroupeMenuMasqueMap()
        {
            ToTable("Groupe_menu_masque");

            // With this composite key a group may appear in many rows, but each module, menu and
            // function combination only once per group.
            HasKey(gm => new { gm.GroupeId, gm.ModuleId, gm.MenuId, gm.FunctionId });

            Property(gm => gm.GroupeId).HasColumnName("code_groupe").IsRequired();
            Property(gm => gm.ModuleId).HasColumnName("code_module").IsRequired();
            Property(gm => gm.MenuId).HasColumnName("code_menu").IsRequired();
            Property(i => i.FunctionId).HasColumnName("code_fonction").IsRequired();

            // WithMany() with no argument gives Groupe no navigation collection back to these
            // rows; GroupeId serves as both key part and foreign key.
            HasRequired(i => i.Groupe)
                .WithMany()
                .HasForeignKey(gm => gm.GroupeId);
        }
    }
}
