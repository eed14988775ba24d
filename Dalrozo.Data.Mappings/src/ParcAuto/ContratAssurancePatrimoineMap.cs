/*
 * Maps a contract's coverage of one asset onto ContratAssurance_Patrimoine. Each row names a
 * Patrimoine through code_pa and an exercise through code_ctass_ex. It also records bonus, risk,
 * premium, point count, subscription and the required coverage start and end dates.
 */
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.ParcAuto;

namespace Dalrozo.Data.Mappings.ParcAuto
{
    public class ContratAssurancePatrimoineMap : DalrozoEntityTypeConfiguration<ContratAssurancePatrimoine>
    {
        public ContratAssurancePatrimoineMap()
            : base()
        {
            ToTable("ContratAssurance_Patrimoine");

            CodeSequence = CodeSequence.CONTRATASSURANCE_PATRIMOINE;

            Property(cap => cap.Id).HasColumnName("code_ctass_pa");
            Property(cap => cap.PatrimoineId).HasColumnName("code_pa").IsRequired();
            // This is many-to-one with no collection on Patrimoine, so one asset can be named by
            // several coverage rows.
            HasRequired(cap => cap.Patrimoine).WithMany().HasForeignKey(cap => cap.PatrimoineId);

            Property(cap => cap.Bonus).HasColumnName("bonus");
            Property(cap => cap.Risque).HasColumnName("risque").HasMaxLength(10);
            // The premium here goes to montant_prime_ttc and has no IsRequired, unlike the
            // exercise's required montant_prime.
            Property(cap => cap.MontantPrime).HasColumnName("montant_prime_ttc");
            Property(cap => cap.NombreDePoint).HasColumnName("nbre_point").IsRequired();
            Property(cap => cap.DateDebutAssurance).HasColumnName("date_debut_assurance").IsRequired();
            Property(cap => cap.DateFinAssurance).HasColumnName("date_fin_assurance").IsRequired();
            Property(cap => cap.Souscription).HasColumnName("souscription").HasMaxLength(20);

            // Required here, as ContratAssuranceExerciceMap declares the same relation.
            Property(cap => cap.ExerciceId).HasColumnName("code_ctass_ex").IsRequired();
            // Observations are capped at 4000 characters, the same length as on the contract and
            // exercise tables.
            Property(cap => cap.Observations).HasColumnName("observations").HasMaxLength(4000);
        }
    }
}
