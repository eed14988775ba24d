/*
 * Maps the PATRIMOINENOTATION_NATURE link table that ties a rating to a patrimony nature. It uses
 * the plain Entity Framework base class to declare the composite key and both required
 * relationships.
 */
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class PatrimoineNotationNatureMap : EntityTypeConfiguration<PatrimoineNotationNature>
    {
        public PatrimoineNotationNatureMap()
        {
            ToTable("PATRIMOINENOTATION_NATURE");

            // Each rating and nature pair may appear only once.
            HasKey(pnn => new { pnn.PatrimoineNotationId, pnn.NaturePatrimoineId });
            Property(pnn => pnn.PatrimoineNotationId).HasColumnName("code_pan").IsRequired();
            // The rating's Natures collection also maps this key as required, as this side does.
            HasRequired(pnn => pnn.PatrimoineNotation).WithMany().HasForeignKey(pnn => pnn.PatrimoineNotationId);
            Property(pnn => pnn.NaturePatrimoineId).HasColumnName("code_nature_patrimoine").IsRequired();
            // WithMany() without an argument adds no collection on NaturePatrimoine.
            HasRequired(pnn => pnn.NaturePatrimoine).WithMany().HasForeignKey(pnn => pnn.NaturePatrimoineId);
        }
    }
}
