/*
 * Maps TauxDeTVA onto taux_tva as a key plus a required rate.
 */
using System.Data.Entity.ModelConfiguration;

using Dalrozo.Data.Models.Magasins;
using Dalrozo.Data.Mappings.Configuration;


namespace Dalrozo.Data.Mappings.Magasins
{
    public class TauxDeTVAMap : DalrozoEntityTypeConfiguration<TauxDeTVA>
    {
        public TauxDeTVAMap()
        {
            ToTable("taux_tva");

            Property(i => i.Id).HasColumnName("code_taux_tva");

            // IsRequired keeps taux_de_tva NOT NULL, and it only changes the mapping when Taux is
            // of a nullable type.
            Property(i => i.Taux)
                .HasColumnName("taux_de_tva")
                .IsRequired();
        }
    }
}
