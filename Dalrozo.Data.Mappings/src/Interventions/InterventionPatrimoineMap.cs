/*
 * Maps InterventionPatrimoine, the row tying one patrimoine item to an intervention, a task or a
 * repair order, onto Intervention_Patrimoine. Its InterventionId and TacheId columns are the
 * foreign keys behind the Equipements collections in InterventionMap and TacheMap. Its Controles
 * collection is configured in InterventionControleMap, so those relationships are not repeated
 * here.
 */
using System.Data.Entity.ModelConfiguration.Conventions;
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
namespace Dalrozo.Data.Mappings.Interventions
{
    public class InterventionPatrimoineMap 
        : DalrozoEntityTypeConfiguration<InterventionPatrimoine>
    {
        public InterventionPatrimoineMap()
        {
            this.ToTable("Intervention_Patrimoine");
            this.CodeSequence = CodeSequence.PatrimoineIntervention;

            this.Property(ipa => ipa.Id).HasColumnName("code_ipa");
            this.Property(ipa => ipa.PatrimoineId).HasColumnName("code_pa");
            this.Property(ipa => ipa.PatrimoineAffectationId).HasColumnName("code_paf");
            this.Property(ipa => ipa.InterventionId).HasColumnName("code_intervention");
            this.Property(ipa => ipa.OrdreDeReparationId).HasColumnName("code_OR");

            this.Property(ipa => ipa.TacheId).HasColumnName("code_tache");
            // Repartition is explicitly NOT NULL; the other scalar columns get no IsRequired and
            // take their nullability from their property types.
            this.Property(ipa => ipa.Repartition)
                .HasColumnName("repartition")
                .IsRequired();
            this.Property(ipa => ipa.ProprietairePatrimoineId)
                .HasColumnName("code_tiers_prop_pa");
            this.Property(ipa => ipa.ServicePatrimoineId)
                .HasColumnName("code_tiers_serv_pa");
            this.Property(ipa => ipa.ProprietaireBudgetPatrimoineId)
                .HasColumnName("code_budget_pa");
            this.Property(ipa => ipa.Ordre)
                .HasColumnName("ordre");

            // Patrimoine is a required link while the affectation is optional, so code_pa must be
            // set and code_paf may be empty.
            this.HasRequired(ipa => ipa.Patrimoine)
                .WithMany()
                .HasForeignKey(ipa => ipa.PatrimoineId);
            this.HasOptional(ipa => ipa.PatrimoineAffectation)
                .WithMany()
                .HasForeignKey(ipa => ipa.PatrimoineAffectationId);
        }
    }
}
