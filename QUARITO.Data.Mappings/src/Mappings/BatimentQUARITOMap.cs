/*
 * Maps the building entity of the QUARITO referential onto the BATIMENT table, giving each
 * property its column name and, for the text columns, a maximum length.
 */
using System.Data.Entity.ModelConfiguration;
using Dalrozo.Data.Models.Interfaces.QUARITO;

namespace QUARITO.Data.Mappings
{
    /// <summary>
    /// Buildings of the referential.
    /// </summary>
    public class BatimentQUARITOMap : EntityTypeConfiguration<BatimentQUARITO>
    {
        public BatimentQUARITOMap()
        {
            ToTable("BATIMENT");
            // The building code alone is the key, so rows sharing a CD_BAT are read as one entity,
            // the first one met.
            HasKey(b => b.Id);
            // The code becomes the NumeroPatrimoine1 (50) of the building, the address parts those
            // of its Adresse (numero 15, adresse1 255, code_postal 10).
            Property(b => b.Id).HasColumnName("CD_BAT").HasMaxLength(50);
            Property(b => b.LibelleBatiment).HasColumnName("LB_BATIMENT").HasMaxLength(100);
            Property(b => b.LibelleNature).HasColumnName("LB_NATURE").HasMaxLength(255);
            Property(b => b.LibelleStatut).HasColumnName("LB_STATUT").HasMaxLength(100);
            Property(b => b.Numero).HasColumnName("NUMERO").HasMaxLength(15);
            Property(b => b.Rue).HasColumnName("RUE").HasMaxLength(255);
            Property(b => b.CodePostal).HasColumnName("CODE_POSTAL").HasMaxLength(10);
            Property(b => b.LibelleCommune).HasColumnName("LB_COMMUNE").HasMaxLength(255);
            Property(b => b.LibelleGestionnaire).HasColumnName("LB_GESTIONNAIRE").HasMaxLength(255);
            Property(b => b.LibelleProprietaire).HasColumnName("LB_PROPRIETAIRE").HasMaxLength(255);
            // Superficie gets no length, as it is not a string, and its store type follows from
            // the property's type.
            Property(b => b.Superficie).HasColumnName("SUPERFICIE");
        }
    }
}
