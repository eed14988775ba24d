/*
 * Maps contracts onto the ContratAssurance table. Each contract is tied to a required
 * TiersAssureur, a required TiersAssure and an optional TiersGestionnaire, each through its own
 * code column. It is also the parent of the exercise and franchise rows, whose maps declare the
 * matching code_ctass column.
 */
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.ParcAuto;

namespace Dalrozo.Data.Mappings.ParcAuto
{
    public class ContratAssuranceMap : DalrozoEntityTypeConfiguration<ContratAssurance>
    {
        public ContratAssuranceMap()
            : base()
        {
            ToTable("ContratAssurance");

            CodeSequence = CodeSequence.CONTRATASSURANCE;

            Property(ca => ca.Id).HasColumnName("code_ctass");
            Property(ca => ca.NumeroContrat).HasColumnName("numero_contrat").HasMaxLength(20).IsRequired();
            Property(ca => ca.NumeroRisque).HasColumnName("numero_risque").HasMaxLength(10);
            Property(ca => ca.code_tiers_assureur).HasColumnName("code_tiers_assureur").IsRequired();
            // WithMany() with no argument gives Tiers no collection of contracts;
            // code_tiers_assureur is both the column and the foreign key.
            HasRequired(ca => ca.TiersAssureur).WithMany().HasForeignKey(ca => ca.code_tiers_assureur);
            Property(ca => ca.code_tiers_assure).HasColumnName("code_tiers_assure").IsRequired();
            // This is a separate column and relation, so nothing here stops the same Tiers from
            // being both insurer and insured on one contract.
            HasRequired(ca => ca.TiersAssure).WithMany().HasForeignKey(ca => ca.code_tiers_assure);
            Property(ca => ca.DateContrat).HasColumnName("date_contrat").IsRequired();
            Property(ca => ca.DateEcheance).HasColumnName("date_echeance").IsRequired();
            Property(ca => ca.Observations).HasColumnName("observations").HasMaxLength(4000);
            Property(ca => ca.masq_type_contrat).HasColumnName("masq_type_contrat").IsRequired();
            Property(ca => ca.Objet).HasColumnName("objet").HasMaxLength(255);

            Property(ca => ca.CodeTiersGestionnaire).HasColumnName("code_tiers_gestionnaire");
            // Because the relation is optional, a contract whose code_tiers_gestionnaire is null
            // has no TiersGestionnaire.
            HasOptional(ca => ca.TiersGestionnaire).WithMany().HasForeignKey(ca => ca.CodeTiersGestionnaire);

            // For example, a contract with code_ctass 7 and two exercises has two exercise rows
            // whose code_ctass is 7. WithRequired means an exercise cannot exist without a
            // contract.
            HasMany(ca => ca.Exercice).WithRequired().HasForeignKey(e => e.ContratAssuranceId);
            HasMany(ca => ca.Franchise).WithRequired().HasForeignKey(f => f.ContratAssuranceId);
        }
    }
}
