/*
 * Maps EtatDemandeWS onto the Etat_de_demande table with a required key and a required label of at
 * most 50 characters, using the time-stamped base configuration.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.References
{
    public class EtatDemandeWsMap : DalrozoTimeStampedEntityTypeConfiguration<EtatDemandeWS>
    {
        public EtatDemandeWsMap()
        {
            ToTable("Etat_de_demande");

            Property(i => i.Id).HasColumnName("code_etat_demande").IsRequired();
            Property(i => i.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
        }
    }
}
