/*
 * Maps allocation lines to Commande_Ventil_Ligne. Each row needs its parent order line and carries
 * ten optional links to other entities. Each link is a nullable key column mapped just before its
 * relationship, so moving or renaming one means editing both lines of the pair.
 */
using Dalrozo.Data.Mappings.Common;
using Dalrozo.Data.Models.Achats;

namespace Dalrozo.Data.Mappings.Achats
{
	public class CommandeVentilLigneMap : DalrozoEntityTypeConfiguration<CommandeVentilLigne>
    {
        public CommandeVentilLigneMap()
        {
            ToTable("Commande_Ventil_Ligne");

            Property(l => l.Id).HasColumnName("code_vent_ligne");
            Property(l => l.QuantiteCommandee).HasColumnName("qte_cde");
            Property(l => l.MagasinId).HasColumnName("code_magasin");
            // WithMany() with no lambda means Magasin holds no collection of allocation lines;
            // every optional link below follows the same pattern.
            HasOptional(l => l.Magasin).WithMany().HasForeignKey(l => l.MagasinId);
            // BudgetReelId and BudgetOrdreId are independent optional columns, so a line may set
            // either, both or neither; nothing here constrains them.
            Property(l => l.BudgetReelId).HasColumnName("code_budget_reel");
            HasOptional(l => l.BudgetReel).WithMany().HasForeignKey(l => l.BudgetReelId);
            Property(l => l.BudgetOrdreId).HasColumnName("code_budget_ordre");
            HasOptional(l => l.BudgetOrdre).WithMany().HasForeignKey(l => l.BudgetOrdreId);
            Property(l => l.CommandeLigneId).HasColumnName("code_cde_ligne");
            // Describes the same foreign key as the VentilationLignes mapping in CommandeLigneMap,
            // naming the same collection; both configurations share code_cde_ligne, so
            // changing one side without the other can make EF see two relationships over one
            // column.
            HasRequired(l => l.CommandeLigne).WithMany(c => c.VentilationLignes).HasForeignKey(l => l.CommandeLigneId);
            Property(l => l.DemandeFournitureLigneId).HasColumnName("code_dfo_ligne");
            HasOptional(l => l.DemandeFournitureLigne).WithMany().HasForeignKey(l => l.DemandeFournitureLigneId);
            Property(l => l.BonDeTravauxId).HasColumnName("code_bon_de_travaux");
            HasOptional(l => l.BonDeTravaux).WithMany().HasForeignKey(l => l.BonDeTravauxId);
            Property(l => l.InterventionId).HasColumnName("code_intervention");
            HasOptional(l => l.Intervention).WithMany().HasForeignKey(l => l.InterventionId);
            Property(l => l.OrdreDeReparationId).HasColumnName("code_or");
            HasOptional(l => l.OrdreDeReparation).WithMany().HasForeignKey(l => l.OrdreDeReparationId);
            Property(l => l.TacheId).HasColumnName("code_tache");
            HasOptional(l => l.Tache).WithMany().HasForeignKey(l => l.TacheId);
            Property(l => l.PatrimoineId).HasColumnName("code_pa");
            HasOptional(l => l.Patrimoine).WithMany().HasForeignKey(l => l.PatrimoineId);
            // This uses the column name code_tiers_demandeur, the same name BonDeLivraisonMap uses
            // for its requester, but the two relationships are declared separately and share
            // nothing.
            Property(l => l.TiersDemandeurId).HasColumnName("code_tiers_demandeur");
            HasOptional(l => l.TiersDemandeur).WithMany().HasForeignKey(l => l.TiersDemandeurId);
        }
    }
}
