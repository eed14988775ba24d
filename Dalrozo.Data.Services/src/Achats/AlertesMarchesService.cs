/*
 * Lists the contracts and contract periods that a user should be alerted about, based on that
 * user's alert settings. Each method reads the user's AlerteMarche row and returns null when there
 * is no row or no day count. It then keeps open records that have already started, narrowed to the
 * user's managing services when any are set. A record qualifies once today falls within the
 * configured number of days before its end date.
 */
namespace Dalrozo.Data.Services.Achats
{
    using Dalrozo.Data;
    using Dalrozo.Data.Models.Achats;
    using System;
    using System.Linq;
    using Dalrozo.Data.Mappings.Achats;
    using DbFunctions = System.Data.Entity.DbFunctions;

    public class AlertesMarchesService : Service, IAlertesMarchesService
    {
        public AlertesMarchesService(IDbContext dbContext) : base(dbContext){}

        public IQueryable<Marche> GetAlertes(int utilisateurId)
        {
            // If several settings rows exist for the user, FirstOrDefault uses only one of them.
            AlerteMarche alertesParameters = this.Set<AlerteMarche>().FirstOrDefault(ac => ac.UtilisateurId == utilisateurId);
            // Null, not an empty query, means no alerts are configured, so callers must check for
            // it.
            if (alertesParameters?.NbJoursAnticipationAlerte == null) return null;

            // Dates are compared without their time of day, and a contract with no start date
            // counts as already started.
            var request = this.Set<Marche>().Where(m => m.DateDeCloture == null && (m.DateDebut == null || DbFunctions.TruncateTime(m.DateDebut) <= DateTime.Today));
            // When no services are set, contracts from every service stay in the result.
            if (alertesParameters.ServicesGestionnaires != null)
            {
                var servicesIds = alertesParameters.ServicesGestionnaires?.Select(s => s.Id);
                request = request.Where(m => m.ServiceGestionnaireId != null && servicesIds.Contains(m.ServiceGestionnaireId.Value));
            }
            if(Context.IsOracle())
            {
                // ToList runs the query at this point, so the end-date test and the sorting happen
                // in memory on every candidate row. AsQueryable then only wraps that list.
                return request
                    .Include(m => m.Collectivite)
                    .Include(m => m.Fournisseur)
                    .ToList()
                    .Where(m => alertesParameters.NbJoursAnticipationAlerte.HasValue && m.DateFin.HasValue && m.DateFin.Value.Date.AddDays(-alertesParameters.NbJoursAnticipationAlerte.Value) <= DateTime.Today)
                    .OrderBy(m => m.DateFin)
                    .ThenBy(m => m.Numero)
                    .AsQueryable();
            }
            // For example, with 10 days and an end date on the 20th, the test becomes the 10th <=
            // today. The contract then appears from the 10th onward, including after it has ended,
            // and one with no end date never matches.
            return request
                .Include(m => m.Collectivite)
                .Include(m => m.Fournisseur)
                .Where(m => alertesParameters.NbJoursAnticipationAlerte != null && m.DateFin != null && DbFunctions.AddDays(DbFunctions.TruncateTime(m.DateFin), -alertesParameters.NbJoursAnticipationAlerte) <= DateTime.Today)
                .OrderBy(m => m.DateFin)
                .ThenBy(m => m.Numero);
        }
        public IQueryable<MarcheExercice> GetAlertesExercices(int utilisateurId)
        {
            AlerteMarche alertesParameters = Set<AlerteMarche>().FirstOrDefault(ac => ac.UtilisateurId == utilisateurId);
            if (alertesParameters?.NbJoursAnticipationAlerte == null) return null;

            // Keeps only periods flagged EnCours whose parent contract is still open. Unlike the
            // contract start date, the period start date has no null allowance here.
            var request = Set<MarcheExercice>().Where(me => me.EnCours && me.Marche.DateDeCloture == null && DbFunctions.TruncateTime(me.DateDebut) <= DateTime.Today);
            if (alertesParameters.ServicesGestionnaires != null)
            {
                var servicesIds = alertesParameters.ServicesGestionnaires?.Select(s => s.Id);
                request = request.Where(me => me.Marche.ServiceGestionnaireId != null && servicesIds.Contains(me.Marche.ServiceGestionnaireId.Value));
            }
            if(Context.IsOracle())
            {
                return request
                    .Include(me => me.Marche)
                    .Include(me => me.Fournisseur)
                    .ToList()
                    .AsQueryable()
                    .Where(me => alertesParameters.NbJoursAnticipationAlerte != null && me.DateFin.Date.AddDays(-alertesParameters.NbJoursAnticipationAlerte.Value) <= DateTime.Today)
                    .OrderBy(me => me.DateFin)
                    .ThenBy(me => me.Marche.Numero)
                    .AsQueryable();
            }
            // Sorted by period end date, then by the parent contract's number.
            return request
                .Include(me => me.Marche)
                .Include(me => me.Fournisseur)
                .Where(me => alertesParameters.NbJoursAnticipationAlerte != null && DbFunctions.AddDays(DbFunctions.TruncateTime(me.DateFin), -alertesParameters.NbJoursAnticipationAlerte) <= DateTime.Today)
                .OrderBy(me => me.DateFin)
                .ThenBy(me => me.Marche.Numero);
        }
    }
}
