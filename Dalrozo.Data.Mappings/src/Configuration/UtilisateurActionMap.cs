/*
 * Maps per-user action settings onto Utilisateur_Action, on top of the shared action and value
 * columns from UtilisateurActionBaseMap.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurActionMap : UtilisateurActionBaseMap<UtilisateurAction>
    {
        public UtilisateurActionMap()
        {
            ToTable("Utilisateur_Action");

            // The composite key lets a user hold at most one row per action. ActionId is remapped
            // below with the same column as in the base.
            HasKey(ua => new { ua.UtilisateurId, ua.ActionId });

            Property(ua => ua.UtilisateurId)
                .HasColumnName("code_user")
                .IsRequired();

            Property(ua => ua.ActionId)
                .HasColumnName("code_action")
                .IsRequired();
        }
    }
}
