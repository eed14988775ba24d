/*
 * Maps exercise records, each with an exercise value, a premium amount, an optional point value
 * and the code_ctass of its contract, onto the ContratAssuranceExercice table. Each record is also
 * the required parent of the asset coverage rows that carry its code_ctass_ex.
 */
using Dalrozo.Data.Models.ParcAuto;

namespace Dalrozo.Data.Mappings.ParcAuto
{
    public class ContratAssuranceExerciceMap : DalrozoEntityTypeConfiguration<ContratAssuranceExercice>
    {
        public ContratAssuranceExerciceMap()
            : base()
        {
            ToTable("ContratAssuranceExercice");

            CodeSequence = Dalrozo.Data.Models.Configuration.CodeSequence.CONTRATASSURANCE_EXERCICE;

            Property(cae => cae.Id).HasColumnName("code_ctass_ex").IsRequired();
            Property(cae => cae.Exercice).HasColumnName("exercice").IsRequired();
            Property(cae => cae.MontantPrime).HasColumnName("montant_prime").IsRequired();
            // There is no IsRequired here, so whether valeur_point accepts null follows from the
            // property's type.
            Property(cae => cae.ValeurDuPoint).HasColumnName("valeur_point");
            // ContratAssuranceMap uses this same key for the contract's Exercice collection, so
            // each exercise row belongs to exactly one contract.
            Property(cae => cae.ContratAssuranceId).HasColumnName("code_ctass").IsRequired();
            Property(cae => cae.Observations).HasColumnName("observations").HasMaxLength(4000);

            // Asset coverages point here through code_ctass_ex; the relation is declared required
            // on this side.
            HasMany(cae => cae.AssurancePatrimoine).WithRequired().HasForeignKey(pa => pa.ExerciceId);
        }
    }
}
