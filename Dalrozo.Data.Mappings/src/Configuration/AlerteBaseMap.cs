/*
 * Provides two abstract generic bases for alert mappings. AlerteBaseMap ties each alert to a
 * required Utilisateur through code_user. AlerteMap builds on it and adds the anticipation-day and
 * active-flag columns. Base constructors run first, so subclasses of AlerteMap get both sets of
 * columns. Neither class names a table, which leaves that to each subclass.
 */
using Dalrozo.Data.Models.Configuration;
using System.ComponentModel.DataAnnotations.Schema;

namespace Dalrozo.Data.Mappings.Configuration
{
    public abstract class AlerteMap<T> : AlerteBaseMap<T> 
        where T : Alerte
    {
        public AlerteMap()
        {
			Property(a => a.NbJoursAnticipationAlerte).HasColumnName("nbJourAnticipationAlerte");
			Property(a => a.Actif).HasColumnName("factif");
		}
    }

	public abstract class AlerteBaseMap<T> : DalrozoEntityTypeConfiguration<T>
        where T : AlerteBase
	{
		public AlerteBaseMap()
		{
            Property(a => a.UtilisateurId).HasColumnName("code_user");
            HasRequired(a => a.Utilisateur).WithMany().HasForeignKey(a => a.UtilisateurId);
		}
	}
}
