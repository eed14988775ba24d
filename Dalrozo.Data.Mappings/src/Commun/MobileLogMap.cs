/*
 * Configures how MobileLog records are stored in the Mobile_Log table. Each property gets its
 * column name. Device, user, state and status are required, while the free-text fields carry
 * length caps.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Commun
{
    public class MobileLogMap : DalrozoEntityTypeConfiguration<MobileLog>
    {
        public MobileLogMap()
        {
            ToTable("Mobile_Log");
            // Selects the MobileLog entry of CodeSequence for this entity through the base
            // configuration, which decides how the value is used.
            CodeSequence = CodeSequence.MobileLog;

            Property(x => x.Id).HasColumnName("code_ml");
            Property(x => x.Etat).HasColumnName("code_etat").IsRequired();
            Property(x => x.Statut).HasColumnName("code_statut").IsRequired();
            Property(x => x.DeviceId).HasColumnName("device_id").HasMaxLength(50).IsRequired();
            Property(x => x.UtilisateurId).HasColumnName("code_user").IsRequired();
            Property(x => x.DateSaisie).HasColumnName("date_saisie");
            Property(x => x.EntityType).HasColumnName("entity_type");
            Property(x => x.EntityId).HasColumnName("entity_id").HasMaxLength(50);
            Property(x => x.Code).HasColumnName("code").HasMaxLength(50);
            // Libelle and Valeur allow up to 4000 characters, far more than the 50 allowed for the
            // identifying fields above.
            Property(x => x.Libelle).HasColumnName("libelle").HasMaxLength(4000);
            Property(x => x.Valeur).HasColumnName("valeur").HasMaxLength(4000);
        }
    }
}
