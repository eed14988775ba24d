using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Mappe la table des journaux d'évènement
    /// </summary>
    public class ConfigurationJournalEvenementMap
        : DalrozoEntityTypeConfiguration<ConfigurationJournalEvenement>
    {

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ConfigurationJournalEvenementMap"/>
        /// </summary>
        public ConfigurationJournalEvenementMap()
            : base()
        {
            ToTable("Config_JournalEvenement");

            // Both flags are required, so a row always says whether the journal is active and
            // whether it is purged automatically.
            this.Property(x => x.Id).HasColumnName("code_cje").IsRequired();
            this.Property(x => x.Actif).HasColumnName("actif").IsRequired();
            this.Property(x => x.PurgeAuto).HasColumnName("purge_auto").IsRequired();
        }
    }
}
