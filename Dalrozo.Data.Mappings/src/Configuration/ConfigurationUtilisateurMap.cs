/*
 * Maps per-user parameter values onto UTILISATEUR_CONFIGURATION through the timestamped base
 * configuration. Unlike the application table, it is keyed on user plus parameter and maps no
 * real-value column.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity;
using System.Data.Entity.ModelConfiguration;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class ConfigurationUtilisateurMap : DalrozoTimeStampedEntityTypeConfiguration<ConfigurationUtilisateur>
    {
        public ConfigurationUtilisateurMap()
        {
            ToTable("UTILISATEUR_CONFIGURATION");

            // The composite key allows one row per user and parameter code, so a second value for
            // the same pair cannot be stored.
            HasKey(c => new { c.CodeUtilisateur, c.CodeParametre });

            Property(c => c.CodeUtilisateur)
                .HasColumnName("CODE_USER");

            Property(c => c.CodeParametre)
                .HasColumnName("CODE_PARAMETRE");

            // Capped at 255 here against 1000 in APPLICATION_CONFIGURATION, so a copied
            // application text may not fit.
            Property(c => c.TextValue)
                .HasColumnName("VALEUR_TEXT")
                .HasMaxLength(255);

            Property(c => c.BoolValue)
                .HasColumnName("VALEUR_BOOL");

            Property(c => c.IntValue)
                .HasColumnName("VALEUR_INT");
        }
    }
}
