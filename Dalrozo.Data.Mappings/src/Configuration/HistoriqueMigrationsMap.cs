/*
 * Maps migration history records to the Historique_Migrations table, giving both columns lowercase
 * names and making them mandatory.
 */
using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Cartographie de l'historique des migrations.
    /// </summary>
    public class HistoriqueMigrationsMap
        : BaseEntityTypeConfiguration<HistoriqueMigrations>
        {
        #region Constructeurs
        /// <summary>
        /// Créé et initialise un nouvel objet.
        /// </summary>
        public HistoriqueMigrationsMap()
            : base()
        {
            ToTable("Historique_Migrations");
            
            // MigrationId cannot be null and is capped at 150 characters.
            Property(hm => hm.MigrationId)
                .HasColumnName("migrationid")
                .HasMaxLength(150)
                .IsRequired();
            
            // ProductVersion cannot be null either and is capped at 32 characters.
            Property(hm => hm.ProductVersion)
                .HasColumnName("productversion")
                .HasMaxLength(32)
                .IsRequired();
        }
        #endregion
    }
}
