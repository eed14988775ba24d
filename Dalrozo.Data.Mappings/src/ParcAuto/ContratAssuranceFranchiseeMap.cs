/*
 * Maps ContratAssuranceFranchise rows onto ContratAssurance_Franchise. Each row holds a required
 * label of at most 50 characters, a required amount and the required code_ctass of its contract.
 */
using System.ComponentModel.DataAnnotations;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.ParcAuto;

namespace Dalrozo.Data.Mappings.ParcAuto
{
    public class ContratAssuranceFranchiseeMap : DalrozoEntityTypeConfiguration<ContratAssuranceFranchise>
    {
        public ContratAssuranceFranchiseeMap()
            : base()
        {
            ToTable("ContratAssurance_Franchise");

            CodeSequence = CodeSequence.CONTRATASSURANCE_FRANCHISE;

            Property(caf => caf.Id).HasColumnName("code_ctass_franchise");
            // ContratAssuranceMap uses this key for the contract's Franchise collection.
            Property(caf => caf.ContratAssuranceId).HasColumnName("code_ctass").IsRequired();
            Property(caf => caf.libelle).HasColumnName("libelle").HasMaxLength(50).IsRequired();
            Property(caf => caf.MontantTTC).HasColumnName("montant_ttc").IsRequired();
            Property(caf => caf.ContratAssuranceId).HasColumnName("code_ctass").IsRequired();

        }
    }
}
