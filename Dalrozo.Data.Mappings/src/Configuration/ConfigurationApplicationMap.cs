/*
 * Maps the ConfigurationApplication entity onto APPLICATION_CONFIGURATION through EF6 fluent calls
 * in the constructor. Each row holds a parameter code with text, bool, int and real value columns
 * plus a comment.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class ConfigurationApplicationMap : DalrozoEntityTypeConfiguration<ConfigurationApplication>
    {
        public ConfigurationApplicationMap()
        {
            ToTable("APPLICATION_CONFIGURATION");

            // No HasKey is called here, so the key comes from the base configuration or from EF's
            // Id naming convention; Id is stored in CODE_PARAMETRE.
            Property(i => i.Id)
                .HasColumnName("CODE_PARAMETRE");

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
