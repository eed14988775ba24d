/*
 * Maps Contrat to MC3_Contrat. The number, subject, description, start and end dates and notice
 * period are required columns, while the renewal and termination dates are left unconstrained. Two
 * optional lookups hang off each contract: the managing service through code_tiers_gestionnaire,
 * and the nature through code_naturecontrat, the same column that NatureContratMap uses as its
 * key.
 */
using Dalrozo.Data.Models.Contrats;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Contrats
{
	public class ContratMap : DalrozoEntityTypeConfiguration<Contrat>
	{
		public ContratMap()
		{
			ToTable("MC3_Contrat");

			Property(c => c.Id).HasColumnName("code_contrat");
			Property(c => c.Numero).HasColumnName("numero_contrat").HasMaxLength(30).IsRequired();
			Property(c => c.Objet).HasColumnName("objet_contrat").HasMaxLength(100).IsRequired();
			Property(c => c.Description).HasColumnName("description_contrat").HasMaxLength(4000).IsRequired();
			Property(c => c.DateDebutContrat).HasColumnName("date_debut_contrat").IsRequired();
			Property(c => c.DateFinContrat).HasColumnName("date_fin_contrat").IsRequired();
			Property(c => c.DelaiDenonciation).HasColumnName("delai_denonciation").IsRequired();
			Property(c => c.DateRenouvellementContrat).HasColumnName("date_renouvellement_contrat");
			Property(c => c.DateResiliationContrat).HasColumnName("date_resiliation_contrat");
			Property(c => c.EtatTravaux).HasColumnName("code_etat_travaux");
			Property(c => c.ServiceGestionnaireId).HasColumnName("code_tiers_gestionnaire");
			// Because the link is optional, a contract may have no managing service, so
			// ServiceGestionnaireId must accept null. WithMany() adds no contracts collection on
			// the service side.
			HasOptional(c => c.ServiceGestionnaire).WithMany().HasForeignKey(c => c.ServiceGestionnaireId);
			Property(c => c.NatureId).HasColumnName("code_naturecontrat");
			HasOptional(c => c.Nature).WithMany().HasForeignKey(c => c.NatureId);
		}
	}
}
