using System.ComponentModel.DataAnnotations.Schema;
using System.Data.Entity;

using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Mapp pour la table JournalEvenement
    /// </summary>
    public class JournalEvenementMap
        : DalrozoEntityTypeConfiguration<JournalEvenement>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="JournalEvenementMap"/>
        /// </summary>
        public JournalEvenementMap()
            : base()
        {
            ToTable("JournalEvenement");

            // Sequence used by the base configuration to assign journal identifiers.
            CodeSequence = CodeSequence.JournalEvenement;

            this.Property(x => x.Id).HasColumnName("code_je").IsRequired();
            this.Property(x => x.UserId).HasColumnName("code_user").IsRequired();
            this.Property(x => x.ActionId).HasColumnName("code_action").IsRequired();
            // Target table name is required and capped at 250 characters.
            this.Property(x => x.TargetTable).HasColumnName("target_table").IsRequired().HasMaxLength(250);
            this.Property(x => x.Command).HasColumnName("command").HasMaxLength(250);
            this.Property(x => x.NumeroBon).HasColumnName("numero_bon").HasMaxLength(50);

            // Required relation: each line belongs to a journal, code_je being mapped
            // as required on the line side.
            this.HasMany(x => x.Lignes)
                .WithRequired()
                .HasForeignKey(x => x.JournalEvenementId);
        }
    }
}
