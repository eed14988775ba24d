/*
 * Maps market alerts to Utilisateur_AlerteMarche after AlerteBaseMap's constructor has run, and
 * links each alert to many managing services through a join table.
 */
using System.Data.Entity.ModelConfiguration.Configuration;
using Dalrozo.Data.Models.Achats;
using Dalrozo.Data.Mappings.Configuration;

namespace Dalrozo.Data.Mappings.Achats
{
	public class AlerteMarcheMap : AlerteBaseMap<AlerteMarche>
	{
		public AlerteMarcheMap()
		{
			ToTable("Utilisateur_AlerteMarche");

			Property(a => a.Id).HasColumnName("code_uamarche");
			Property(a => a.NbJoursAnticipationAlerte).HasColumnName("nbJoursFinMarche");

			HasMany(a => a.ServicesGestionnaires).WithMany().Map(m =>
			{
				// The left key holds the alert's key and the right key the service's key; swapping
				// them would invert every join row.
				m.MapLeftKey("code_uamarche");
				m.MapRightKey("code_tiers");
				m.ToTable("AlerteMarcheGestionnaire");
			});
		}
	}
}
