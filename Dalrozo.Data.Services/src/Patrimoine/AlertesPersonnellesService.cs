/*
 * Returns one user's active personal alerts that are either due or inside their warning window,
 * with Periodicite loaded, ordered by next control date and then by label. An alert qualifies when
 * the day of DateProchainControle is today or earlier, or when that day minus
 * NbJoursAnticipationAlerte is. For example, a control on the 10th with 3 anticipation days
 * appears from the 7th.
 */
using System;
using System.Linq;
using Dalrozo.Data.Models.Configuration;
using System.Data.Entity;
using log4net;

namespace Dalrozo.Data.Services.Patrimoine
{
    public class AlertesPersonnellesService : Service, Configuration.IAlertesPersonnellesService
    {
        public AlertesPersonnellesService(IDbContext dbContext)
            : base(dbContext)
        {
        }

        public IQueryable<AlertePersonnelle> GetAlertes(int utilisateurId)
        {
            // On Oracle the date filter runs in memory after ToList, and AsQueryable wraps the
            // loaded list; elsewhere DbFunctions keeps the whole filter in the database query.
            if (Context.IsOracle())
            {
                return Set<AlertePersonnelle>()
                .Include(a => a.Periodicite)
                .Where(a => a.Actif && a.UtilisateurId == utilisateurId &&
                    a.DateProchainControle != null)
                   .OrderBy(a => a.DateProchainControle)
                   .ThenBy(a => a.Libelle).Include(a => a.Periodicite).ToList()
                   .Where(a => a.DateProchainControle.Value.Date <= DateTime.Today ||
                     a.DateProchainControle.Value.Date.AddDays(-a.NbJoursAnticipationAlerte) <= DateTime.Today)
                   .AsQueryable();
            }

            else
            {
                return Set<AlertePersonnelle>()
                   .Include(a => a.Periodicite)
                   .Where(a => a.Actif && a.UtilisateurId == utilisateurId && a.DateProchainControle != null && 
                          (DbFunctions.TruncateTime(a.DateProchainControle) <= DateTime.Today || 
                          DbFunctions.AddDays(DbFunctions.TruncateTime(a.DateProchainControle), -a.NbJoursAnticipationAlerte) <= DateTime.Today))
                   .OrderBy(a => a.DateProchainControle)
                   .ThenBy(a => a.Libelle).Include(a => a.Periodicite);
            }
        }

    }
}
