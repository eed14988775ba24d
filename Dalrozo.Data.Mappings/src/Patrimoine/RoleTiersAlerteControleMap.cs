/*
 * Maps the per-role alert settings for a control model onto RoleTiers_AlerteControle. It covers
 * anticipation and reminder delays in days and in counters, an active flag, a required control
 * model and an optional observer.
 */
using Dalrozo.Data.Mappings.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class RoleTiersAlerteControleMap : DalrozoEntityTypeConfiguration<RoleTiersAlerteControle>
    {
        public RoleTiersAlerteControleMap()
        {
            ToTable("RoleTiers_AlerteControle");

            Property(a => a.Id).HasColumnName("code_tac");
            // This id is required because it also backs the required ModeleControle link.
            Property(a => a.ModeleControleId).HasColumnName("code_mco").IsRequired();
            // RoleTiersId gets a column but no relationship here, so EF loads it as a plain value
            // with no navigation.
            Property(a => a.RoleTiersId).HasColumnName("code_role");
            Property(a => a.TiersObservateurId).HasColumnName("code_tiers_observateur");

            // The anticipation days and counter are marked required; the reminder days and counter
            // have no IsRequired call.
            Property(a => a.NbJoursAnticipationAlerte).HasColumnName("nbJourAnticipationAlerte").IsRequired();
            Property(a => a.CompteurAnticipationAlerte).HasColumnName("compteurAnticipationAlerte").IsRequired();
            Property(a => a.NbJoursRappelAlerte).HasColumnName("nbJourRappelAlerte");
            Property(a => a.CompteurRappelAlerte).HasColumnName("compteurRappelAlerte");
            Property(a => a.Actif).HasColumnName("factif");

            HasRequired(a => a.ModeleControle).WithMany().HasForeignKey(a => a.ModeleControleId);
            // An alert with no TiersObservateurId has no observer, and the observer side keeps no
            // collection of alerts.
            HasOptional(a => a.TiersObservateur).WithMany().HasForeignKey(a => a.TiersObservateurId);
        }
    }
}
