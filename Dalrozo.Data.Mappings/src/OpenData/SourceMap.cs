/*
 * Maps the Source lookup entity to table mc14_source, as an id in code_src and a label of at most
 * 100 characters. RequeteMap links each request to one row here.
 */
using Dalrozo.Data.Models.OpenData;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.OpenData
{
    public class SourceMap : DalrozoEntityTypeConfiguration<Source>
    {
        public SourceMap()
        {
            ToTable("mc14_source");
            Property(i => i.Id)
             
               .HasColumnName("code_src");

          
            Property(i => i.Libelle)
               .HasColumnName("LIBELLE")
              .HasMaxLength(100);
        }
    }
}
