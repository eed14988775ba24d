/*
 * Maps InterventionControle, a dated control record, onto the PatrimoineControle_Historique table
 * for Entity Framework 6. It names each column and links each row to a controle, an optional
 * control state, and the InterventionPatrimoine it was recorded for. The link to
 * InterventionPatrimoine is set up only here, with Controles as its inverse collection, so this
 * class and InterventionPatrimoineMap must stay consistent when either changes.
 */
using System.Data.Entity.ModelConfiguration.Conventions;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class InterventionControleMap
        : DalrozoEntityTypeConfiguration<InterventionControle>
    {
        public InterventionControleMap()
        {
            this.ToTable("PatrimoineControle_Historique");
            this.CodeSequence = CodeSequence.Controles;

            Property(icoh => icoh.Id)
                .HasColumnName("code_coh");
            Property(icoh => icoh.ControleId)
                .HasColumnName("code_pco")
                .IsRequired();
            Property(icoh => icoh.Date)
                .HasColumnName("date_controle")
                .IsRequired();
            Property(icoh => icoh.EtatControleId)
                .HasColumnName("code_etat_controle");
            Property(icoh => icoh.InterventionPatrimoineId)
                .HasColumnName("code_ipa")
                .IsRequired();
            Property(icoh => icoh.Commentaires)
                .HasColumnName("commentaire")
                .HasMaxLength(4000);
            Property(icoh => icoh.CompteurControle)
                .HasColumnName("compteur_controle");

            // WithMany() with no argument means Controle has no collection back to these history
            // rows.
            this.HasRequired(by => by.Controle)
                .WithMany()
                .HasForeignKey(coh => coh.ControleId);
            this.HasOptional(by => by.EtatControle)
                .WithMany()
                .HasForeignKey(coh => coh.EtatControleId);

            this.HasRequired(coh => coh.InterventionPatrimoine)
                .WithMany(ipa => ipa.Controles)
                .HasForeignKey(ic => ic.InterventionPatrimoineId);
            // No foreign key is named for PointsAVerifier, so the key column on that side follows
            // Entity Framework's conventions; WithRequired means each point must belong to one
            // history row.
            this.HasMany(coh => coh.PointsAVerifier)
                .WithRequired(cohv => cohv.InterventionControle);
        }
    }
}
