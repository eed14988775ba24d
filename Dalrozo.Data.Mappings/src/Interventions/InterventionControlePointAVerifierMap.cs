/*
 * Maps InterventionControlePointAVerifier onto PatrimoineControle_HistoVerif. Each row is tied to
 * a control intervention and to one point to verify, and it holds an optional control state and a
 * free-text comment.
 */
using Dalrozo.Data.Models.Patrimoine;
using System.Linq.Expressions;

namespace Dalrozo.Data.Mappings.Interventions
{
    public class InterventionControlePointAVerifierMap : DalrozoEntityTypeConfiguration<InterventionControlePointAVerifier>
    {
        public InterventionControlePointAVerifierMap() : base()
        {
            this.ToTable("PatrimoineControle_HistoVerif");

            this.CodeSequence = Models.Configuration.CodeSequence.InterventionControlePointAVerifier;

            this.Property(cohv => cohv.Id).HasColumnName("code_cohv");
            this.Property(cohv => cohv.InterventionControleId).HasColumnName("code_coh").IsRequired();
            // This is the only relationship in the document configured on both ends:
            // InterventionControle.PointsAVerifier is the inverse collection, so EF fills it with
            // the rows sharing that code_coh.
            this.HasRequired(cohv => cohv.InterventionControle).WithMany(coh => coh.PointsAVerifier).HasForeignKey(cohv => cohv.InterventionControleId);

            this.Property(cohv => cohv.PointAVerifierId).HasColumnName("code_mcov").IsRequired();
            this.HasRequired(cohv => cohv.PointAVerifier).WithMany().HasForeignKey(cohv => cohv.PointAVerifierId);

            this.Property(cohv => cohv.EtatId).HasColumnName("code_etat_controle");
            this.HasOptional(cohv => cohv.EtatControle).WithMany().HasForeignKey(cohv => cohv.EtatId);
            this.Property(cohv => cohv.Commentaires).HasColumnName("commentaire").HasMaxLength(4000);

            // PatrimoineId is a plain column with no navigation configured.
            this.Property(cohv => cohv.PatrimoineId).HasColumnName("code_pa");
        }
    }
}
