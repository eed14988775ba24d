/*
 * Maps the parameters of an interface configuration to CONFIGURATIONITF_PARAM; each row belongs to
 * one interface, is identified by its parameter code within that interface, and carries text,
 * boolean, integer and real value columns plus a comment, with the timestamp configuration coming
 * from the DalrozoTimeStampedEntityTypeConfiguration base.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Mappe la configuration interface / parameter
    /// </summary>
    public class ConfigurationInterfaceParametreMap
        : DalrozoTimeStampedEntityTypeConfiguration<ConfigurationInterfaceParametre>
    {

        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ConfigurationInterfaceParametreMap"/>.
        /// </summary>
        public ConfigurationInterfaceParametreMap()
            : base()
        {
            ToTable("CONFIGURATIONITF_PARAM");

            // Composite key: a parameter code can appear only once per interface, but the same
            // code may repeat across interfaces, so (1, X) and (2, X) are two distinct rows.
            HasKey(
                c => new
                {
                    c.ConfigurationInterfaceId,
                    c.CodeParameter
                });

            Property(i => i.ConfigurationInterfaceId)
                .HasColumnName("CODE_CI");

            Property(i => i.CodeParameter)
                .HasColumnName("CODE_PARAMETRE");

            // TextValue holds up to 1000 characters; Comment below is capped at 100.
            Property(i => i.TextValue)
                .HasColumnName("VALEUR_TEXT")
                .HasMaxLength(1000);

            Property(i => i.BoolValue)
                .HasColumnName("VALEUR_BOOL");

            Property(i => i.IntValue)
                .HasColumnName("VALEUR_INT");

            Property(i => i.RealValue)
                .HasColumnName("VALEUR_REAL");

            Property(i => i.Comment)
                .HasColumnName("COMMENTAIRE")
                .HasMaxLength(100);
        }
    }
}
