/*
 * Maps the LIBELLEPATRIMOINENATURE link table that pairs a LibellePatrimoine with a nature id. It
 * uses the plain Entity Framework base class, so the key and columns are all declared here.
 */
using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Models.Patrimoine;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Patrimoine
{
    public class LibellePatrimoineNatureMap : EntityTypeConfiguration<LibellePatrimoineNature>
    {
        public LibellePatrimoineNatureMap()
        {
            ToTable("LIBELLEPATRIMOINENATURE");

            // The composite key allows each label and nature pair only once.
            HasKey(x => new { x.LibellePatrimoineId, x.NaturePatrimoineId });
            Property(x => x.LibellePatrimoineId).HasColumnName("code_lp").IsRequired();
            HasRequired(x => x.LibellePatrimoine).WithMany().HasForeignKey(x => x.LibellePatrimoineId);
            // No navigation is mapped for this id, only the column.
            Property(x => x.NaturePatrimoineId).HasColumnName("code_nature_patrimoine").IsRequired();
        }
    }
}
