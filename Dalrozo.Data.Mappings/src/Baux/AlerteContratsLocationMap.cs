/*
 * Maps the lease-contract alert entity to table Utilisateur_AlerteContratLoc with EF6 fluent
 * configuration. It adds its own key and day-count columns to whatever AlerteBaseMap registers,
 * and links each alert to many Gestionnaires through a join table.
 */
namespace Dalrozo.Data.Mappings.Baux
{
    using Dalrozo.Data.Mappings.Configuration;
    using Dalrozo.Data.Models.Baux;
    using System.Data.Entity.ModelConfiguration.Configuration;

    public class AlerteContratsLocationMap : AlerteBaseMap<AlerteContratsLocation>
    {
        public AlerteContratsLocationMap() 
        {
            ToTable("Utilisateur_AlerteContratLoc");

            Property(a => a.Id).HasColumnName("code_uacl");
            Property(a => a.NbJoursFinBail).HasColumnName("nbJoursFinBail");
            Property(a => a.NbJoursFinPreavis).HasColumnName("nbJoursFinPreavis");
            Property(a => a.NbJoursRenouvellement).HasColumnName("nbJoursRenouvellement");
            Property(a => a.NbJoursDateFinMaximale).HasColumnName("nbJoursDateFinMaximale");

            // This is a many-to-many link with no inverse navigation. Each row of the join table
            // pairs an alert key (code_uacl) with a code_tiers key from the other side.
            HasMany(a => a.Gestionnaires)
                .WithMany().Map(m =>
                {
                    m.MapLeftKey("code_uacl");
                    m.MapRightKey("code_tiers");
                    m.ToTable("AlerteContratLocGestionnaire");
                });
        }
    }
}
