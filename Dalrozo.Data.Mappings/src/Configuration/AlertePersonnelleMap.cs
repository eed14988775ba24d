/*
 * Configures, with the Entity Framework fluent API, how personal alerts are stored in the
 * Utilisateur_AlertePersonnel table; the AlerteMap base constructor runs first, then this one sets
 * the table, column names and the required link to a periodicity.
 */
using System.Data.Entity.ModelConfiguration;
using System.ComponentModel.DataAnnotations.Schema;

using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Cartographie des alertes personnelles.
    /// </summary>
    public class AlertePersonnelleMap
        : AlerteMap<AlertePersonnelle>
    {
        #region Constructeurs

        /// <summary>
        /// Créé et initialise un nouvel objet.
        /// </summary>
        public AlertePersonnelleMap()
            : base()
        {
            this.ToTable("Utilisateur_AlertePersonnel");

            // Clé primaire
            this.Property(a => a.Id)
                .HasColumnName("code_uap");

            // IsRequired makes the libelle column non-nullable, so an alert whose Libelle is null
            // fails Entity Framework validation when it is saved.
            this.Property(a => a.Libelle)
                .HasColumnName("libelle").IsRequired();

            this.Property(a => a.DateDernierControle)
                .HasColumnName("date_dernier_controle");

            this.Property(a => a.DateProchainControle)
                .HasColumnName("date_prochain_controle");

            // Périodicité
            this.Property(a => a.PeriodiciteId)
                .HasColumnName("code_periodicite");

            // Every alert must point to one periodicity through PeriodiciteId (code_periodicite);
            // WithMany() with no argument means the periodicity side has no collection of alerts.
            this.HasRequired(a => a.Periodicite)
                .WithMany()
                .HasForeignKey(a => a.PeriodiciteId);
        }
        #endregion
    }
}
