/*
 * Maps the Thematique lookup entity to mc14_thematique, with its id in code_theme and a label
 * capped at 100 characters. Each request references one theme row here.
 */
using Dalrozo.Data.Models.OpenData;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.OpenData
{
    public class ThematiqueMap : DalrozoEntityTypeConfiguration<Thematique>
    {
        public ThematiqueMap()
        {
            ToTable("mc14_thematique");
            Property(i => i.Id)
             
               .HasColumnName("code_theme");

          
            Property(i => i.Libelle)
               .HasColumnName("LIBELLE")
              .HasMaxLength(100);
        }
    }
}
