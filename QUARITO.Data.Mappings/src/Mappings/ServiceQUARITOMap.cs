using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Interfaces.QUARITO;

namespace QUARITO.Data.Mappings
{
    /// <summary>
    /// Organisation chart (units) of the HR referential.
    /// </summary>
    public class ServiceQUARITOMap : EntityTypeConfiguration<ServiceQUARITO>
    {
        public ServiceQUARITOMap()
        {
            ToTable("ORGANIGRAMME");
            HasKey(s => s.Id);
            // The code becomes the Numero (30) of the Dalrozo service.
            Property(s => s.Id).HasColumnName("CD_ORGA").HasMaxLength(30);
            Property(s => s.CodeCollectivite).HasColumnName("CD_COLLECTIVITE").HasMaxLength(30);
            Property(s => s.CodeServicePere).HasColumnName("CD_ORGA_PERE").HasMaxLength(30);
            Property(s => s.LibelleService).HasColumnName("LB_ORGA").HasMaxLength(255);
            // The synchronisation cuts the nature to 50 characters itself.
            Property(s => s.LibelleNature).HasColumnName("LB_NATURE").HasMaxLength(255);
            Property(s => s.LibelleNiveau).HasColumnName("LB_NIVEAU").HasMaxLength(50);
        }
    }
}
