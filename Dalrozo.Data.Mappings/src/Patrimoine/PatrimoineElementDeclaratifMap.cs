/*
 * Maps the link between a patrimony item and a declarative element to PatrimoineElementDeclaratif,
 * with both keys required.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class PatrimoineElementDeclaratifMap : DalrozoEntityTypeConfiguration<PatrimoineElementDeclaratif>
    {
        public PatrimoineElementDeclaratifMap()
        {
            //configuration de la table
            ToTable("PatrimoineElementDeclaratif");
            CodeSequence = CodeSequence.PATRIMOINE_EDA;

            //mapping des champs
            Property(eda => eda.Id).HasColumnName("code_eda");
            // ElementDeclaratifId is only a required column here. No navigation or relation to the
            // declarative element is configured, unlike PatrimoineId below.
            Property(eda => eda.ElementDeclaratifId).HasColumnName("code_ed").IsRequired();
            Property(eda => eda.PatrimoineId).HasColumnName("code_pa").IsRequired();

            // Relation avec Patrimoine
            HasRequired(eda => eda.Patrimoine).WithMany().HasForeignKey(eda => eda.PatrimoineId);
        }
    }
}
