/*
 * Builds the list of leases a user should be warned about, from that user's alert settings.
 * GetAlertes first checks that the user holds the Baux module. It then loads the user's
 * thresholds, or defaults of 30 days, and narrows the active leases to the managers named in those
 * settings. It keeps leases whose end date, tacit-renewal end or maximum end date falls within its
 * threshold, filtering in memory on Oracle and in SQL otherwise. A second in-memory pass adds
 * leases whose notice deadline, computed with GetDateFin, is near, and the two sets are merged.
 */
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Data.Models.Baux;
using Dalrozo.Data.Models.Commun;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.Configuration;

namespace Dalrozo.Data.Services.Contrats
{
    public class AlertesContratsLocationService : Service, IAlertesContratsLocationService
    {
        public AlertesContratsLocationService(IDbContext dbContext, IUtilisateurModulesService utilisateurModulesService) : base(dbContext)
        {
            this.UtilisateurModulesService = utilisateurModulesService;
        }

        private IUtilisateurModulesService UtilisateurModulesService { get; set; }

        /// <summary>
        /// Adds duree units of the given periodicity to dateDebut. Trimestre and Semestre are
        /// multiples of months, and any other value falls back to months, so duree 2 with Semestre
        /// adds 12 months.
        /// </summary>
        private DateTime GetDateFin(DateTime dateDebut, TypePeriodicite typePeriodicite, int duree)
        {
            switch (typePeriodicite)
            {
                case TypePeriodicite.Jour:
                    return dateDebut.AddDays(duree);
                case TypePeriodicite.Trimestre:
                    return dateDebut.AddMonths(duree * 3);
                case TypePeriodicite.Semestre:
                    return dateDebut.AddMonths(duree * 6);
                case TypePeriodicite.Annee:
                    return dateDebut.AddYears(duree);
                default:
                    return dateDebut.AddMonths(duree);
            }
        }

        public IQueryable<Bail> GetAlertes(int utilisateurId)
        {
            // Check if there is the necessary rights
            if (!this.UtilisateurModulesService.HasModule(ModuleId.Baux, utilisateurId))
            {
                // Callers get null, not an empty query, when the user lacks the module.
                return null;
            }

            var alertesParameters = this.Set<AlerteContratsLocation>().Include(ac => ac.Gestionnaires).FirstOrDefault(ac => ac.UtilisateurId == utilisateurId);

            if (alertesParameters == null)
            {
                // With no settings row, each threshold defaults to 30 days and no manager filter
                // applies.
                alertesParameters = new AlerteContratsLocation
                {
                    NbJoursFinBail = 30,
                    NbJoursFinPreavis = 30,
                    NbJoursRenouvellement = 30,
                    NbJoursDateFinMaximale = 30
                };
            }
            else
            {
                // A stored row with every threshold null turns alerts off, unlike having no row at
                // all.
                if (!alertesParameters.NbJoursFinBail.HasValue && !alertesParameters.NbJoursFinPreavis.HasValue
                    && !alertesParameters.NbJoursRenouvellement.HasValue && !alertesParameters.NbJoursDateFinMaximale.HasValue)
                {
                    return null;
                }
            }

            // Candidates are leases that are not finished and have started by today; TruncateTime
            // drops the time, so a lease starting later today still counts.
            var query = this.Set<Bail>().Where(b => b.EtatTravaux != EtatTravaux.Termine && DbFunctions.TruncateTime(b.DateDebutBail) <= DateTime.Today)
                .Include(b => b.Gestionnaire);

            if (alertesParameters.Gestionnaires != null && alertesParameters.Gestionnaires.Count > 0)
            {
                var servicesIds = alertesParameters.Gestionnaires?.Select(s => s.Id);

                // Once a manager filter exists, leases with no manager are dropped.
                query = query.Where(b => b.GestionnaireId != null && servicesIds.Contains(b.GestionnaireId.Value));
            }

            IQueryable<Bail> resultQueryable = null;

            if (Context.IsOracle())
            {
                // Loads every candidate and tests thresholds in memory; a test passes once the
                // date minus N days reaches today, so a lease ending in 20 days matches a 30-day
                // threshold.
                resultQueryable = query.ToList()
                    .Where(b => (alertesParameters.NbJoursFinBail != null
                    && b.DateFinBail.Date.AddDays(-alertesParameters.NbJoursFinBail.Value) <= DateTime.Today)
                        || (alertesParameters.NbJoursRenouvellement != null && b.PeriodeRenouvellement != null && b.RenouvellementTacite
                        && b.DateFinBail.Date.AddDays(-alertesParameters.NbJoursRenouvellement.Value) <= DateTime.Today)
                        || (alertesParameters.NbJoursDateFinMaximale != null && b.DateFinMaxBail != null
                        && b.DateFinMaxBail.Value.Date.AddDays(-alertesParameters.NbJoursDateFinMaximale.Value) <= DateTime.Today)).AsQueryable();
            }
            else
            {
                // Applies the same three tests as the Oracle branch, translated to SQL through
                // DbFunctions.
                resultQueryable = query.Where(b => (alertesParameters.NbJoursFinBail != null
                && DbFunctions.AddDays(DbFunctions.TruncateTime(b.DateFinBail), -alertesParameters.NbJoursFinBail) <= DateTime.Today)
                    || (alertesParameters.NbJoursRenouvellement != null && b.PeriodeRenouvellement != null && b.RenouvellementTacite
                    && DbFunctions.AddDays(DbFunctions.TruncateTime(b.DateFinBail), -alertesParameters.NbJoursRenouvellement) <= DateTime.Today)
                    || (alertesParameters.NbJoursDateFinMaximale != null && b.DateFinMaxBail != null
                    && DbFunctions.AddDays(DbFunctions.TruncateTime(b.DateFinMaxBail), -alertesParameters.NbJoursDateFinMaximale) <= DateTime.Today));
            }

            #region calcul préavis

            var dateToday = GetCurrentDateTime().Date;
            var bauxPreavis = new List<Bail>();

            // Enumerating query runs it again, without the threshold filters, because notice dates
            // come from GetDateFin and can only be checked here in memory.
            foreach (var bail in query)
            {
                DateTime? dateFinReconduction = (bail.RenouvellementTacite ? (DateTime?)this.GetDateFin(bail.DateFinBail, bail.TypeDureePreavis, bail.DureePreavis) : null);
                // The notice duration is added in its own periodicity unit, as in
                // GetDateFin.
                DateTime? dateFinPreavis = (bail.DateReceptionPreavis.HasValue ? (DateTime?)this.GetDateFin(bail.DateReceptionPreavis.Value, bail.TypeDureePreavis, bail.DureePreavis) : null);

                if (alertesParameters.NbJoursFinPreavis.HasValue && (dateFinReconduction != null || dateFinPreavis != null))
                {
                    // When both dates exist, the earlier one is used.
                    var dateFinConsidered = dateFinReconduction != null ? (dateFinPreavis != null ? (dateFinReconduction < dateFinPreavis ? dateFinReconduction : dateFinPreavis) : dateFinReconduction) : dateFinPreavis;
                    dateFinConsidered = dateFinConsidered.Value.Date;

                    // For example, a deadline 25 days away with NbJoursFinPreavis 30 gives a date
                    // 5 days past, so the lease is added.
                    if (dateFinConsidered.Value.AddDays(-alertesParameters.NbJoursFinPreavis.Value) <= dateToday)
                    {
                        bauxPreavis.Add(bail);
                    }
                }
            }

            #endregion

            // Union drops duplicates by Bail equality; the result is an in-memory sequence wrapped
            // as IQueryable, so any further operators run in memory.
            return resultQueryable.ToList().Union(bauxPreavis).AsQueryable();
        }
    }
}
