using Dalrozo.Data.Models.Configuration;

namespace Dalrozo.Data.Mappings.Configuration
{
    /// <summary>
    /// Mapping pour les informations sur l'environnement d'exécution de l'application.
    /// </summary>
    public class ApplicationInformationMap
        : DalrozoEntityTypeConfiguration<ApplicationInformation>
    {
        /// <summary>
        /// Initialise une nouvelle instance de la classe <see cref="ApplicationInformationMap"/>
        /// </summary>
        public ApplicationInformationMap()
        {
            ToTable("Application_Information");
            // Tells the base configuration which sequence supplies new identifiers for this table.
            CodeSequence = CodeSequence.ApplicationInformation;

            // Domain, machine and version lengths cap what is stored; longer strings fail
            // validation on save.
            Property(g => g.Id).HasColumnName("code_ai").IsRequired();
            Property(uc => uc.CodeApplication).HasColumnName("code_application").IsRequired();
            this.Property(uc => uc.DomaineName).HasColumnName("nom_domaine").HasMaxLength(64);
            this.Property(uc => uc.MachineName).HasColumnName("nom_machine").HasMaxLength(50);
            this.Property(uc => uc.VersionAplication).HasColumnName("version_application").HasMaxLength(20);
        }
    }
}
