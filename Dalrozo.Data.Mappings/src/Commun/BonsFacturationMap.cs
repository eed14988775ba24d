/*
 * Maps the billing-voucher entity onto the Bons_Facturation table, giving each mapped property its
 * column name and assigning the entity's CodeSequence value on the shared base configuration. Five
 * optional many-to-one links go to an intervention, a repair order, a supply request, a task and a
 * budget order. Each link is declared as a key property mapped to its column plus a relationship
 * that reuses that property, so the key stays visible on the entity. Every scalar column after the
 * links (flags, state codes, amounts, billing type) is marked required.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Mappings.Commun
{
    public class BonsFacturationMap : DalrozoEntityTypeConfiguration<BonsFacturation>
    {
        public BonsFacturationMap()
        {
            ToTable("Bons_Facturation");
            CodeSequence = Models.Configuration.CodeSequence.BONSFACTURATION;

            Property(bf => bf.Id).HasColumnName("code_bfact");
            Property(bf => bf.InterventionId).HasColumnName("code_intervention");
            // WithMany() with no argument means Intervention keeps no collection of vouchers.
            // Because the link is optional, InterventionId must be a nullable type, and a voucher
            // may exist with no intervention; the three links that follow work the same way.
            HasOptional(bf => bf.Intervention).WithMany().HasForeignKey(bf => bf.InterventionId);
            Property(bf => bf.OrdreDeReparationId).HasColumnName("code_OR");
            HasOptional(bf => bf.OrdreDeReparation).WithMany().HasForeignKey(bf => bf.OrdreDeReparationId);
            Property(bf => bf.DemandeFournitureId).HasColumnName("code_dfo");
            HasOptional(bf => bf.DemandeFourniture).WithMany().HasForeignKey(bf => bf.DemandeFournitureId);
            Property(bf => bf.TacheId).HasColumnName("code_tache");
            HasOptional(bf => bf.Tache).WithMany().HasForeignKey(bf => bf.TacheId);
            Property(bf => bf.SectionBudget).HasColumnName("code_section_budget").IsRequired();
            Property(bf => bf.FacturerSurDevis).HasColumnName("facturer_sur_devis").IsRequired();
            Property(bf => bf.CoutGestion).HasColumnName("cout_gestion").IsRequired();

            // The seven Fact* flags map one-to-one onto fact columns, all required; FactLivCde
            // goes to factLivCDE, whose casing differs from the property name.
            Property(bf => bf.FactMO).HasColumnName("factMO").IsRequired();
            Property(bf => bf.FactBS).HasColumnName("factBS").IsRequired();
            Property(bf => bf.FactLivBPE).HasColumnName("factLivBPE").IsRequired();
            Property(bf => bf.FactPR).HasColumnName("factPR").IsRequired();
            Property(bf => bf.FactHV).HasColumnName("factHV").IsRequired();
            Property(bf => bf.FactDF).HasColumnName("factDF").IsRequired();
            Property(bf => bf.FactLivCde).HasColumnName("factLivCDE").IsRequired();

            Property(bf => bf.EtatGestana).HasColumnName("code_etat_gestana").IsRequired();

            Property(bf => bf.EtatEngagement).HasColumnName("code_etat_engagement").IsRequired();
            Property(bf => bf.MontantPreEngagement).HasColumnName("montant_pre_engagement").IsRequired();
            Property(bf => bf.MontantEngageOrdre).HasColumnName("montant_engage_ordre").IsRequired();
            Property(bf => bf.MontantEmisOrdre).HasColumnName("montant_emis_ordre").IsRequired();

            Property(bf => bf.EtatFacturation).HasColumnName("code_etat_facturation").IsRequired();
            Property(bf => bf.MontantFacturation).HasColumnName("montant_facturation").IsRequired();
            Property(bf => bf.TypeDeFacturation).HasColumnName("type_de_facturation").IsRequired();

            Property(bf => bf.EtatCompta).HasColumnName("code_etat_compta").IsRequired();

            Property(bf => bf.budgetOrdreId).HasColumnName("code_budget_ordre");
            // Follows the same optional-link pattern: budgetOrdreId carries code_budget_ordre and
            // may be null, which leaves BudgetOrdre unset.
            HasOptional(bf => bf.BudgetOrdre).WithMany().HasForeignKey(ha => ha.budgetOrdreId);
        }
    }
}
