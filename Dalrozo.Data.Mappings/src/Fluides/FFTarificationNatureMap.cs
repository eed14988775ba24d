/*
 * Maps FFTarificationNature to ff_tarification_nature with two lookups: a required type through
 * code_cv_type_tarification and an optional version through code_cv_version_tarification.
 * NatureModeleId is a required plain column with no navigation set up here. The label, validity
 * flag and TauxTVA are also required.
 */
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Fluides;


namespace Dalrozo.Data.Mappings.Fluides
{
	public class FFTarificationNatureMap : DalrozoEntityTypeConfiguration<FFTarificationNature>
	{
		public FFTarificationNatureMap()
		{
			ToTable("ff_tarification_nature");

			Property(tn => tn.Id).HasColumnName("code_tn");
			Property(tn => tn.TypeTarificationCaracteristiqueListeId).HasColumnName("code_cv_type_tarification").IsRequired();
			HasRequired(tn => tn.TypeTarificationCaracteristiqueListe).WithMany().HasForeignKey(tn => tn.TypeTarificationCaracteristiqueListeId);
			Property(tn => tn.VersionTarificationCaracteristiqueListeId).HasColumnName("code_cv_version_tarification");
			// HasOptional lets a nature have no version, so
			// VersionTarificationCaracteristiqueListeId must be a nullable property.
			HasOptional(tn => tn.VersionTarificationCaracteristiqueListe).WithMany().HasForeignKey(tn => tn.VersionTarificationCaracteristiqueListeId);
			Property(tn => tn.NatureModeleId).HasColumnName("code_nature_modele").IsRequired();
			Property(tn => tn.Libelle).HasColumnName("libelle").IsRequired().HasMaxLength(50);
			Property(tn => tn.Valide).HasColumnName("valide").IsRequired();
			Property(tn => tn.LibelleFichier).HasColumnName("libelle_fichier").HasMaxLength(100);
			Property(tn => tn.TauxTVA).HasColumnName("taux_tva").IsRequired();
		}
	}
}
