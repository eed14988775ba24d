/*
 * Maps group-level action settings onto Groupe_Action. It reuses the action and value columns from
 * UtilisateurActionBaseMap and adds the group column and the key.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class GroupeActionMap : UtilisateurActionBaseMap<GroupeAction>
    {
        public GroupeActionMap()
        {
            ToTable("Groupe_Action");

            HasKey(ga => new { ga.GroupeId, ga.ActionId });

            Property(ga => ga.GroupeId)
                .HasColumnName("code_groupe")
                .IsRequired();

            // The base constructor already maps ActionId to code_action. This repeat runs
            // afterwards, so its settings win if the two ever differ.
            Property(ga => ga.ActionId)
                .HasColumnName("code_action")
                .IsRequired();
        }
    }
}
