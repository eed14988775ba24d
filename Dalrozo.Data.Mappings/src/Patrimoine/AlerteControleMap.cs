/*
 * Maps the control alert entity onto Utilisateur_AlerteControle, on top of what the generic alert
 * base sets up, and adds columns for the control, the control model and the anticipation counter.
 */
using Dalrozo.Data.Mappings.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class AlerteControleMap : AlerteMap<AlerteControle>
    {
        public AlerteControleMap() : base()
        {
            ToTable("Utilisateur_AlerteControle");
            Property(a => a.Id).HasColumnName("code_uac");
            Property(a => a.ControleId).HasColumnName("code_pco");
            Property(a => a.ModeleControleId).HasColumnName("code_mco");
            Property(a => a.CompteurAnticipationAlerte).HasColumnName("compteurAnticipationAlerte");

            // Both links are optional and have no collection on the other side, so an alert may
            // name neither a Controle nor a ModeleControle.
            HasOptional(a => a.Controle).WithMany().HasForeignKey(a => a.ControleId);
            HasOptional(a => a.ModeleControle).WithMany().HasForeignKey(a => a.ModeleControleId);
        }
    }
}
