/*
 * Maps links between an asset and its classifications onto Patrimoine_Classification and sets the
 * base configuration's CodeSequence for this entity. It wires three relationships: the asset and
 * the classification are required, and the first classification is optional.
 */
using Dalrozo.Data.Mappings.Configuration;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class PatrimoineClassificationMap : DalrozoEntityTypeConfiguration<PatrimoineClassification>
    {
        public PatrimoineClassificationMap()
        {
            ToTable("Patrimoine_Classification");
            CodeSequence = CodeSequence.PatrimoineClassification;
            Property(pacl => pacl.Id).HasColumnName("code_pacl");
            Property(pacl => pacl.PatrimoineId).HasColumnName("code_pa").IsRequired();
            Property(pacl => pacl.ClassificationId).HasColumnName("code_classification");
            Property(pacl => pacl.PremiereClassificationId).HasColumnName("code_premiere_classification");

            HasRequired(pacl => pacl.Patrimoine).WithMany().HasForeignKey(pacl => pacl.PatrimoineId);
            // ClassificationId has no IsRequired call of its own, but this required relationship
            // makes it non-nullable in the model.
            HasRequired(pacl => pacl.Classification).WithMany().HasForeignKey(pacl => pacl.ClassificationId);
            // A row can therefore carry a second classification reference, or none, next to the
            // required one.
            HasOptional(pacl => pacl.PremiereClassification).WithMany().HasForeignKey(pacl => pacl.PremiereClassificationId);
        }
    }
}
