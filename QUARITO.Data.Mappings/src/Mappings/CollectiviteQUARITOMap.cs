using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Interfaces.QUARITO;

namespace QUARITO.Data.Mappings
{
    /// <summary>
    /// Collectivities of the HR referential.
    /// </summary>
    public class CollectiviteQUARITOMap : EntityTypeConfiguration<CollectiviteQUARITO>
    {
        public CollectiviteQUARITOMap()
        {
            ToTable("COLLECTIVITE");
            HasKey(c => c.Id);
            // The code becomes the Numero (30) of the Dalrozo collectivity.
            Property(c => c.Id).HasColumnName("CD_COLLECTIVITE").HasMaxLength(30);
            Property(c => c.LibelleCollectivite).HasColumnName("LB_COLLECTIVITE").HasMaxLength(255);
        }
    }
}
