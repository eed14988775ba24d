/*
 * Maps notification log entries for role-based control alerts onto RoleTiers_AlerteControleLog and
 * sets the base configuration's CodeSequence for this entity. Each row records which alert,
 * control and third party a notification concerned, when it was sent and the next due date or
 * counter. Display-oriented properties are left out of the model, so EF neither reads nor writes
 * them.
 */
using Dalrozo.Data.Mappings.Configuration;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class RoleTiersAlerteControleLogMap : DalrozoEntityTypeConfiguration<RoleTiersAlerteControleLog>
    {
        public RoleTiersAlerteControleLogMap()
        {
            ToTable("RoleTiers_AlerteControleLog");
            CodeSequence = CodeSequence.RoleTiersAlerteControleLog;

            Property(a => a.Id).HasColumnName("code_tacl");
            // The alert, control and third party ids are required and each backs a required link,
            // so a log row cannot be saved without all three.
            Property(a => a.RoleTiersAlerteControleId).HasColumnName("code_tac").IsRequired();
            Property(a => a.ControleId).HasColumnName("code_pco").IsRequired();
            Property(a => a.TiersId).HasColumnName("code_tiers").IsRequired();
            Property(a => a.DateNotification).HasColumnName("date_notification").IsRequired();
            Property(a => a.CompteurNotification).HasColumnName("compteur_notification");

            // The next due date and the next counter have no IsRequired call, unlike the
            // notification date.
            Property(a => a.DateProchainControle).HasColumnName("date_prochain_controle");

            Property(a => a.CompteurProchainControle).HasColumnName("compteur_prochain_controle");
            // EF validation on save rejects Observations longer than 4000 characters and Email
            // longer than 255.
            Property(a => a.Observations).HasColumnName("observations").HasMaxLength(4000);
            Property(a => a.Email).HasColumnName("email").HasMaxLength(255);

            HasRequired(a => a.RoleTiersAlerteControle).WithMany().HasForeignKey(a => a.RoleTiersAlerteControleId);
            HasRequired(a => a.Controle).WithMany().HasForeignKey(a => a.ControleId);
            HasRequired(a => a.Tiers).WithMany().HasForeignKey(a => a.TiersId);

            // Ignored properties have no column: values set on them are not saved, and after a
            // query they hold their defaults until code fills them in.
            Ignore(a => a.LibelleModeleControle);
            Ignore(a => a.PatrimoineCompleteText);
            Ignore(a => a.PatrimoineNumeroPatrimoine1);
            Ignore(a => a.PatrimoineNumeroPatrimoine2);
            Ignore(a => a.PatrimoineNumeroPatrimoine3);
            Ignore(a => a.ServiceAffectation);
            Ignore(a => a.TiersCompleteText);
            Ignore(a => a.PatrimoineIsElement);
            Ignore(a => a.DateDeDernierControle);
            Ignore(a => a.Success);
        }
    }
}
