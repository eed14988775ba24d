/*
 * Maps per-user contract alerts to Utilisateur_AlerteContrat. Because it derives from
 * AlerteBaseMap rather than AlerteMap, it gets the required user link but not the anticipation or
 * active columns.
 */
using Dalrozo.Data.Mappings.Configuration;
using Dalrozo.Data.Models.Contrats;
using Dalrozo.Data.Models.Ressources;

namespace Dalrozo.Data.Mappings.Contrats
{
	public class AlerteContratsMap : AlerteBaseMap<AlerteContrats>
	{
		public AlerteContratsMap()
		{
			ToTable("Utilisateur_AlerteContrat");

			Property(a => a.Id).HasColumnName("code_uacontrat");
			Property(a => a.NbJoursFinContrat).HasColumnName("nbJoursFinContrat");
			Property(a => a.NbJoursDenonciation).HasColumnName("nbJoursDenonciation");
			Property(a => a.NbJoursRenouvellement).HasColumnName("nbJoursRenouvellement");
			// This is a many-to-many link with no inverse collection. Each pair is one row in
			// AlerteContratGestionnaire, where code_uacontrat holds the alert key and code_tiers
			// holds the linked service's key.
			HasMany(a => a.ServicesGestionnaires).WithMany().Map(m =>
			{
				m.MapLeftKey("code_uacontrat");
				m.MapRightKey("code_tiers");
				m.ToTable("AlerteContratGestionnaire");
			});
		}
	}
}
