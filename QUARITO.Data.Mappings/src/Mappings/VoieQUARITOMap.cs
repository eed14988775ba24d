using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Interfaces.QUARITO;

namespace QUARITO.Data.Mappings
{
    /// <summary>
    /// Road sections of the referential, one row per section.
    /// </summary>
    public class VoieQUARITOMap : EntityTypeConfiguration<VoieQUARITO>
    {
        public VoieQUARITOMap()
        {
            ToTable("VOIE");
            HasKey(v => v.Id);
            // The code becomes the NumeroPatrimoine1 (50) of the level-2 road; the labels of the
            // road and of the section its Libelle (100).
            Property(v => v.Id).HasColumnName("CD_VOIE").HasMaxLength(50);
            Property(v => v.LibelleVoie).HasColumnName("LB_VOIE").HasMaxLength(100);
            Property(v => v.Tronçon).HasColumnName("TRONCON").HasMaxLength(100);
            Property(v => v.Type).HasColumnName("TYPE_VOIE").HasMaxLength(50);
            Property(v => v.LibelleNature).HasColumnName("LB_NATURE").HasMaxLength(255);
            Property(v => v.CodePostal).HasColumnName("CODE_POSTAL").HasMaxLength(10);
            Property(v => v.LibelleCommune).HasColumnName("LB_COMMUNE").HasMaxLength(255);
            Property(v => v.LibelleGestionnaire).HasColumnName("LB_GESTIONNAIRE").HasMaxLength(255);
            Property(v => v.Statut).HasColumnName("STATUT").HasMaxLength(100);
            Property(v => v.ZAE).HasColumnName("ZAE").HasMaxLength(100);
        }
    }
}
