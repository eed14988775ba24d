/*
 * Maps EtatTravauxWS onto the Etat_Travaux table with a required key and label. TimeStamp is
 * mapped explicitly to the required upsize_ts column.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.References
{
    public class EtatTravauxWsMap : BaseEntityTypeConfiguration<EtatTravauxWS>
    {
        public EtatTravauxWsMap()
        {
            ToTable("Etat_Travaux");

            Property(i => i.Id).HasColumnName("code_etat_travaux").IsRequired();
            Property(i => i.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
            Property(i => i.TimeStamp).HasColumnName("upsize_ts").IsRequired().HasMaxLength(10);
        }
    }
}
