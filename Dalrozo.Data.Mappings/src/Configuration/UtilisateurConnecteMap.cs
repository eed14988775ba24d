/*
 * Maps connected-user records onto UtilisateursConnectes: domain, machine and user names, start,
 * end and date_en_vie dates, application code and versions, and device details. It derives from
 * the plain base configuration and is the only map in these files that assigns CodeSequence.
 */
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity;

namespace Dalrozo.Data.Mappings.Configuration
{
    public class UtilisateurConnecteMap : DalrozoEntityTypeConfiguration<UtilisateurConnecte>
    {
        public UtilisateurConnecteMap()
        {
            ToTable("UtilisateursConnectes");

            // CodeSequence names both the base property and its type, so this line picks the
            // UtilisateurConnecteId member; its effect is defined in the base configuration.
            CodeSequence = CodeSequence.UtilisateurConnecteId;

            Property(uc => uc.Id)
                .HasColumnName("code_usercon")
                .IsRequired();

            // Required strings with length limits fail EF validation on SaveChanges when null or
            // too long. nom_domaine and nom_utilisateur allow 64 characters each.
            Property(uc => uc.DomaineName)
                .HasColumnName("nom_domaine")
                .HasMaxLength(64)
                .IsRequired();

            Property(uc => uc.MachineName)
                .HasColumnName("nom_machine")
                .HasMaxLength(50);

            Property(uc => uc.UserName)
                .HasColumnName("nom_utilisateur")
                .HasMaxLength(64)
                .IsRequired();

            Property(uc => uc.UserId)
                .HasColumnName("code_user")
                .IsRequired();

            Property(uc => uc.DateDebut)
                .HasColumnName("date_debut")
                .IsRequired();

            // Among the date columns, only date_fin is not marked required.
            Property(uc => uc.DateFin)
                .HasColumnName("date_fin");

            Property(uc => uc.DateEnVie)
                .HasColumnName("date_en_vie")
                .IsRequired();

            Property(uc => uc.CodeApplication)
                .HasColumnName("code_application")
                .IsRequired();

            Property(uc => uc.VersionAplication)
                .HasColumnName("version_application")
                .HasMaxLength(20);

            Property(uc => uc.VersionServeurWeb)
                .HasColumnName("version_serveur_web")
                .HasMaxLength(20);

            Property(uc => uc.Constructeur)
                .HasColumnName("constructeur")
                .HasMaxLength(50);

            Property(uc => uc.Modele)
                .HasColumnName("modele")
                .HasMaxLength(50);

            Property(uc => uc.OS)
                .HasColumnName("os")
                .HasMaxLength(50);
        }
    }
}
