/*
 * Maps interface configurations to the CONFIGURATIONITF table and links each one to its parameter
 * rows, which ConfigurationInterfaceParametreMap stores in CONFIGURATIONITF_PARAM.
 */
using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Mappe la table ConfigurationInterface
    /// </summary>
    public class ConfigurationInterfaceMap
        : DalrozoEntityTypeConfiguration<ConfigurationInterface>
    {
        #region Constructeur
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ConfigurationInterfaceMap"/>.
        /// </summary>
        public ConfigurationInterfaceMap()
            : base()
        {
            ToTable("CONFIGURATIONITF");

            Property(i => i.Id)
            .HasColumnName("CODE_CI");

            // Numero is limited to 1000 characters, while Libelle and Code get no length limit
            // here.
            Property(i => i.Numero)
                .HasColumnName("NUMERO")
                .HasMaxLength(1000);

            Property(i => i.Libelle)
                .HasColumnName("LIBELLE");

            Property(i => i.Code)
                .HasColumnName("CODE_INTERFACE");

            Property(i => i.Active)
                .HasColumnName("FACTIF");

            // One-to-many: every parameter requires a parent interface, joined through
            // ConfigurationInterfaceId, which the parameter map binds to the same CODE_CI column
            // name.
            HasMany(bl => bl.Parameters)
                .WithRequired()
                .HasForeignKey(l => l.ConfigurationInterfaceId);
        }
        #endregion
    }
}
