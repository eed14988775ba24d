/*
 * Maps Collectivite to table TiersCollectivite: the SIREN, treasury and SIRET numbers are capped
 * at 30, 10 and 30 characters and are not marked required, while UpsizeTs must be present in
 * upsize_ts.
 */
using System.Linq.Expressions;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Ressources
{
    public class CollectiviteMap : DalrozoEntityTypeConfiguration<Collectivite>
    {
        public CollectiviteMap()
        {
            ToTable("TiersCollectivite");
            Property(t => t.NumeroSiren).HasColumnName("NUMERO_DE_SIREN").HasMaxLength(30);
            Property(t => t.NumeroTresorerie).HasColumnName("NUMERO_TRESORERIE").HasMaxLength(10);
            Property(t => t.NumeroSiret).HasColumnName("NUMERO_SIRET").HasMaxLength(30);
            Property(t => t.UpsizeTs).HasColumnName("upsize_ts").IsRequired();
        }
    }
}
