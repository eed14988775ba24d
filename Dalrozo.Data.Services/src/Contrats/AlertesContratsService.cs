/*
 * Builds the query of contracts that should raise an alert for one user. GetAlertes checks that
 * the user has the contract module, then loads the user's alert settings or falls back to 30-day
 * defaults. It keeps contracts that are neither ordered nor finished and have already started,
 * optionally narrowed to the user's managing services. It then keeps those whose end, notice or
 * renewal date minus the configured lead days falls on or before today. On Oracle this date filter
 * runs in memory; elsewhere it is translated to SQL through DbFunctions.
 */
using Dalrozo.Data.Models.Contrats;
using System;
using System.Collections.Generic;
using System.Data.Entity;
using System.Linq;
using Dalrozo.Data.Services.Configuration;
using Dalrozo.Data.Models.Ressources;
using Dalrozo.Data.Models.Configuration;
using Dalrozo.Data.Models.Commun;

namespace Dalrozo.Data.Services.Contrats
{
    public class AlertesContratsService : Service, IAlertesContratsService
    {
        public AlertesContratsService(IDbContext dbContext, IUtilisateurModulesService utilisateurModulesService) : base(dbContext)
        {
            this.UtilisateurModulesService = utilisateurModulesService;
        }

        private IUtilisateurModulesService UtilisateurModulesService { get; set; }
        
        public IQueryable<Contrat> GetAlertes(int utilisateurId)
        {
            // Without the module the method returns null rather than an empty query, so callers
            // must check for null.
            if(!UtilisateurModulesService.HasModule(ModuleId.Contrat, utilisateurId))
            {
                return null;
            }

            // Only the first settings row for the user is used; ServicesGestionnaires is included
            // so the service filter below can read it.
            AlerteContrats alertesParameters = this.Set<AlerteContrats>().Include(ac => ac.ServicesGestionnaires).Where(ac => ac.UtilisateurId == utilisateurId).FirstOrDefault();
            // Un contrat trigger l'alerte si:
            // - La date de fin du contrat approche
            // - La date de renouvellement approche
            // - La période de dénonciation approche
            // Une alerte est generee un nombre de jours (à configurer) avant la date de fin de contrat,
            // la date de renouvellement ou la période de dénonciation du contrat si celui-ci n'a pas été soldé.
            if(alertesParameters == null)
            {
                alertesParameters = new AlerteContrats
                {
                    NbJoursFinContrat = 30,
                    NbJoursRenouvellement = 30,
                    NbJoursDenonciation = 30
                };
            }
            else
            {
                // Nothing to alert for, have a nice day :)
                if(alertesParameters.NbJoursFinContrat == null && alertesParameters.NbJoursRenouvellement == null && alertesParameters.NbJoursDenonciation == null)
                {
                    // A saved settings row whose three thresholds are all null turns alerts off
                    // for this user.
                    return null;
                }
            }

            // TruncateTime compares by date only, so a contract starting later today still counts
            // as started.
            IQueryable<Contrat> contrats = this.Set<Contrat>().Where(c => c.EtatTravaux != EtatTravaux.Commande && c.EtatTravaux != EtatTravaux.Termine && DbFunctions.TruncateTime(c.DateDebutContrat) <= DateTime.Today);
            // Gestionnaires alerte
            if(alertesParameters.ServicesGestionnaires != null)
            {
                // If the collection exists but is empty, Contains never matches and no contract is
                // returned.
                IEnumerable<int> servicesIds = alertesParameters.ServicesGestionnaires?.Select(s => s.Id);
                contrats = contrats.Where(c => c.ServiceGestionnaireId != null && servicesIds.Contains(c.ServiceGestionnaireId.Value));
            }

            if(Context.IsOracle())
            {
                contrats = contrats.Include(c => c.ServiceGestionnaire).Include(c => c.Nature);
                // ToList runs the query here, and AsQueryable only wraps the in-memory list. For
                // example, with 30 lead days, a contract ending in 20 days matches because its end
                // minus 30 days is already past. With a 3-month notice period, the notice alert
                // starts 3 months plus 30 days before the end. Contracts already past these dates
                // also match, because the test is "on or before today".
                contrats = contrats.ToList().Where(c => (alertesParameters.NbJoursFinContrat != null && c.DateFinContrat.Date.AddDays(-alertesParameters.NbJoursFinContrat.Value) <= DateTime.Today)
                                                        || (alertesParameters.NbJoursDenonciation != null && c.DelaiDenonciation != null && c.DateFinContrat.Date.AddMonths(-c.DelaiDenonciation.Value).AddDays(-alertesParameters.NbJoursDenonciation.Value) <= DateTime.Today)
                                                        || (alertesParameters.NbJoursRenouvellement != null && c.DateRenouvellementContrat != null && c.DateRenouvellementContrat.Value.Date.AddDays(-alertesParameters.NbJoursRenouvellement.Value) <= DateTime.Today)).AsQueryable();
            }
            else
            {
                // These are the same three conditions as the Oracle branch, run in SQL; a null
                // threshold disables only its own condition.
                contrats = contrats.Include(c => c.ServiceGestionnaire).Include(c => c.Nature).Where(c => (alertesParameters.NbJoursFinContrat != null && DbFunctions.AddDays(DbFunctions.TruncateTime(c.DateFinContrat), -alertesParameters.NbJoursFinContrat) <= DateTime.Today)
                                                       || (alertesParameters.NbJoursDenonciation != null && c.DelaiDenonciation != null && DbFunctions.AddDays(DbFunctions.AddMonths(DbFunctions.TruncateTime(c.DateFinContrat), -c.DelaiDenonciation), -alertesParameters.NbJoursDenonciation) <= DateTime.Today)
                                                       || (alertesParameters.NbJoursRenouvellement != null && c.DateRenouvellementContrat != null && DbFunctions.AddDays(DbFunctions.TruncateTime(c.DateRenouvellementContrat), -alertesParameters.NbJoursRenouvellement) <= DateTime.Today));
            }                
            
            return contrats;
        }
    }
}
