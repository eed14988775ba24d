/*
 * Loads every saved export query at start-up, runs each once and registers a FluentScheduler
 * schedule for it. Callers can then add, replace or remove a single query's schedule. Each
 * schedule is named with the query Id as a string, which is how PlanifierRequete and
 * SupprimerRequete find it again. The start-up run goes through the injected OpenDataJob, while
 * each scheduled run resolves its own IOpenDataJob from a new dependency-injection scope in
 * ExecuteJob. Schedule changes are made with the scheduler stopped, and it is started again
 * afterwards.
 */
using Dalrozo.Data.Models.OpenData;
using Dalrozo.Data.Models.Patrimoine;
using Dalrozo.Data.Services.OpenData;
using FluentScheduler;
using log4net;
using Microsoft.Extensions.DependencyInjection;
using System;
using System.IO;
using System.Linq;
using System.Collections.Generic;
using System.Security;
using System.Security.Permissions;
using System.Xml.Serialization;


namespace Dalrozo.Data.Services.Scheduler
{
	public class ScheduledJobRegistry : IScheduledJobRegistry
	{
		private ICatalogueService CatalogueService { get; }

		/// <summary>
		/// Used only by Initialiser for the immediate start-up run. The same instance serves every
		/// query, and its Requete is overwritten each time.
		/// </summary>
		private IOpenDataJob OpenDataJob { get; }

        /// <summary>
        /// Lets ExecuteJob create a fresh scope for each scheduled run.
        /// </summary>
        private IServiceScopeFactory ServiceScopeFactory { get; }

		private ILog Log { get; }

        public ScheduledJobRegistry(ICatalogueService catalogueService, IOpenDataJob openDataJob, IServiceScopeFactory serviceScopeFactory, IDalrozoWebLogManager logManager)
        {
            CatalogueService = catalogueService;
            OpenDataJob = openDataJob;
            ServiceScopeFactory = serviceScopeFactory;

            Log = logManager.Log;
        }

        /// <summary>
        /// Initialisation du schedular
        /// </summary>
        public void Initialiser()
        {
            try
            {
                // Each saved query is run once right away through the shared OpenDataJob and only
                // then scheduled; a query that fails is logged and skipped, and the others are still
                // run and scheduled before JobManager.Start.
                var reqs = CatalogueService.Queries().ToList();
                foreach (Requete req in reqs)
                {
                    try
                    {
                        // Requete must be set before Execute, which reads it for the log names and
                        // the export.
                        OpenDataJob.Requete = req;
                        OpenDataJob.Execute();

                        ScheduleJob(req);
                    }
                    catch (Exception except)
                    {
                        Log.Error(except.GetBaseException().Message);
                    }
                }
                JobManager.Start();
            }
            catch (Exception except)
            {
                // Reached when listing the queries or starting the scheduler fails. If the listing
                // fails, no query is run or scheduled.
                Log.Error(except.GetBaseException().Message);
            }
        }

        /// <summary>
        /// Registers one or more schedules for req, all named with req.Id and all calling
        /// ExecuteJob. The period type selects the schedule, Periodicite.Valeur gives the interval,
        /// and heure_export gives the time of day. A period type not listed here schedules nothing
        /// and raises no error.
        /// </summary>
        private void ScheduleJob(Requete req)
        {
            switch (req.Periodicite.TypePeriodicite)
            {
                // Month and semester share one schedule. The interval in months is Valeur for
                // monthly and Valeur * 6 for semesters, so Valeur 2 in semesters runs every 12
                // months, on day JourDuMois.
                case TypePeriodicite.PeriodiqueMoisEnMois:
                case TypePeriodicite.PeriodiqueSemestreEnSemestre:
                    JobManager.AddJob(
                        () => {
                            ExecuteJob(req);
                        },
                        (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur * (req.Periodicite.TypePeriodicite == TypePeriodicite.PeriodiqueSemestreEnSemestre ? 6 : 1)).Months()
                                .On(req.Periodicite.JourDuMois).At(GetHeure(req), GetMinute(req)));
                    break;
                // Yearly runs are Valeur * 12 months apart, on the day of the month current when
                // the schedule is built, and an immediate run is also requested.
                case TypePeriodicite.PeriodiqueAnneeEnAnnee:
                    JobManager.AddJob(
                        () =>
                        {
                            ExecuteJob(req);
                        },
                        (s) => s.WithName(req.Id.ToString())
                                .ToRunNow().AndEvery(req.Periodicite.Valeur * 12).Months()
                                .On((DateTime.Now.Day))
                                .At(GetHeure(req), GetMinute(req)));
                    break;
                // Adds one schedule per ticked weekday, each every Valeur weeks. Monday and
                // Thursday ticked gives two schedules sharing the same name; no day ticked gives
                // no schedule.
                case TypePeriodicite.PeriodiqueSemaineEnSemaine:
                    if (req.Periodicite.Lundi)
                        JobManager.AddJob(
                            () =>
                            {
                                ExecuteJob(req);
                            },
                            (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur).Weeks().On(DayOfWeek.Monday).At(GetHeure(req), GetMinute(req)));

                    if (req.Periodicite.Mardi)
                        JobManager.AddJob(
                            () =>
                            {
                                ExecuteJob(req);
                            },
                            (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur).Weeks().On(DayOfWeek.Tuesday).At(GetHeure(req), GetMinute(req)));

                    if (req.Periodicite.Mercredi)
                        JobManager.AddJob(
                            () =>
                            {
                                ExecuteJob(req);
                            },
                            (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur).Weeks().On(DayOfWeek.Wednesday).At(GetHeure(req), GetMinute(req)));

                    if (req.Periodicite.Jeudi)
                        JobManager.AddJob(
                            () =>
                            {
                                ExecuteJob(req);
                            },
                            (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur).Weeks().On(DayOfWeek.Thursday).At(GetHeure(req), GetMinute(req)));


                    if (req.Periodicite.Vendredi)
                        JobManager.AddJob(
                            () =>
                            {
                                ExecuteJob(req);
                            },
                            (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur).Weeks().On(DayOfWeek.Friday).At(GetHeure(req), GetMinute(req)));

                    if (req.Periodicite.Samedi)
                        JobManager.AddJob(
                            () =>
                            {
                                ExecuteJob(req);
                            },
                            (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur).Weeks().On(DayOfWeek.Saturday).At(GetHeure(req), GetMinute(req)));

                    if (req.Periodicite.Dimanche)
                        JobManager.AddJob(
                            () =>
                            {
                                ExecuteJob(req);
                            },
                            (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur).Weeks().On(DayOfWeek.Sunday).At(GetHeure(req), GetMinute(req)));
                    break;
                // Same schedule as PeriodiqueJourEnJourAvecReset: an immediate run, then every
                // Valeur days at the set time.
                case TypePeriodicite.PeriodiqueJourEnJour:
                    JobManager.AddJob(
                        () =>
                        {
                            ExecuteJob(req);
                        },
                        (s) => s.WithName(req.Id.ToString()).ToRunNow().AndEvery(req.Periodicite.Valeur).Days().At(GetHeure(req), GetMinute(req)));                
                    break;
                // Like the daily case above but without the immediate run.
                case TypePeriodicite.PeriodiqueJour:
                    JobManager.AddJob(
                        () =>
                        {
                            ExecuteJob(req);
                        },
                        (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur).Days().At(GetHeure(req), GetMinute(req)));
                    break;
                case TypePeriodicite.PeriodiqueJourEnJourAvecReset:
                    JobManager.AddJob(
                        () =>
                        {
                            ExecuteJob(req);
                        },
                        (s) => s.WithName(req.Id.ToString()).ToRunNow().AndEvery(req.Periodicite.Valeur).Days().At(GetHeure(req), GetMinute(req)));
                    break;
                // Monthly on day JourDuMois, without the semester multiplier.
                case TypePeriodicite.PeriodiqueMoisEnMois2:
                    JobManager.AddJob(
                        () =>
                        {
                            ExecuteJob(req);
                        },
                        (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur).Months()
                                .On(req.Periodicite.JourDuMois).At(GetHeure(req), GetMinute(req)));
                    break;
                // Every Valeur months, on the first occurrence in the month of the weekday chosen
                // by getDayOfWeek.
                case TypePeriodicite.PeriodiqueMoisEnMois3:
                    JobManager.AddJob(
                        () =>
                        {
                            ExecuteJob(req);
                        },
                        (s) => s.WithName(req.Id.ToString()).ToRunEvery(req.Periodicite.Valeur).Months().OnTheFirst(getDayOfWeek(req)).At(GetHeure(req), GetMinute(req)));
                    break;
                // An immediate run, then every Valeur months on the current day of the month.
                case TypePeriodicite.PeriodiqueJourDansMois:
                    JobManager.AddJob(
                        () =>
                        {
                            ExecuteJob(req);
                        },
                        (s) => s.WithName(req.Id.ToString())
                                .ToRunNow().AndEvery(req.Periodicite.Valeur).Months()
                                .On(DateTime.Now.Day)
                                .At(GetHeure(req), GetMinute(req)));
                    break;
                // A single run at DateDebut, with no repetition.
                case TypePeriodicite.AucunRepetitionAuDebut:
                    JobManager.AddJob(
                        () =>
                        {
                            ExecuteJob(req);
                        },
                        s => s.WithName(req.Id.ToString()).ToRunOnceAt(req.Periodicite.DateDebut));
                    break;
            }
        }

        /// <summary>
        /// Returns the first ticked day in Monday-to-Sunday order, so with Tuesday and Friday
        /// ticked it returns Tuesday. With no day ticked it falls back to Sunday.
        /// </summary>
        private DayOfWeek getDayOfWeek(Requete req)
        {
            if (req.Periodicite.Lundi) 
                return DayOfWeek.Monday;

            if (req.Periodicite.Mardi) 
                return DayOfWeek.Tuesday;

            if (req.Periodicite.Mercredi) 
                return DayOfWeek.Wednesday;

            if (req.Periodicite.Jeudi) 
                return DayOfWeek.Thursday;

            if (req.Periodicite.Vendredi) 
                return DayOfWeek.Friday;

            if (req.Periodicite.Samedi) 
                return DayOfWeek.Saturday;

            if (req.Periodicite.Dimanche)
                return DayOfWeek.Sunday;

            return DayOfWeek.Sunday;
        }

        private int GetHeure(Requete req)
        {
            // heure_export holds minutes since midnight, and integer division gives the hour: 570
            // / 60 = 9.
            return req.heure_export / 60;
        }

        private int GetMinute(Requete req)
        {
            // The remainder after whole hours, equal to heure_export % 60 for non-negative values:
            // 570 - 9 * 60 = 30, so 570 means 09:30.
            return req.heure_export - ((req.heure_export / 60) * 60);
        }

        /// <summary>
        /// Ajout d'un job dans le scheduler
        /// </summary>
        /// <param name="requetes"></param>
        /// <returns></returns>
        public string PlanifierRequete(IEnumerable<Requete> requetes)
        {
            // Only the first query is used, and an empty sequence makes First throw
            // InvalidOperationException. Each check below returns its message at the first
            // failure, before the scheduler is touched. The query file gets a read permission
            // check, then an existence check. The export folder gets an existence check, then a
            // read/write check. The log folder gets the same two checks when one is set.
            Requete req = requetes.First();

            FileIOPermission filePermission = new FileIOPermission(FileIOPermissionAccess.Read, req.requete_export);
            try
            {
                filePermission.Demand();
            }
            catch (SecurityException secEx)
            {
                return secEx.Message;
            }

            if (!File.Exists(req.requete_export))
                return "Le fichier de la requete n'existe pas.";

            if (!Directory.Exists(req.chemin_export))
                return "Le dossier d'export de la requete n'existe pas.";

            filePermission = new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.Write, req.chemin_export);
            try
            {
                filePermission.Demand();
            }
            catch (SecurityException secEx)
            {
                return secEx.Message;
            }

            if (!String.IsNullOrEmpty(req.repertoire_log))
            {
                if (!Directory.Exists(req.repertoire_log))
                    return "Le dossier des logs de la requete n'existe pas.";

                filePermission = new FileIOPermission(FileIOPermissionAccess.Read | FileIOPermissionAccess.Write, req.repertoire_log);
                try
                {
                    filePermission.Demand();
                }
                catch (SecurityException secEx)
                {
                    return secEx.Message;
                }
            }

            // StopAndBlock stops the scheduler and waits for running jobs, so the schedule list
            // does not change while it is scanned and replaced.
            JobManager.StopAndBlock();
            foreach (var job in JobManager.AllSchedules)
            {
                // A schedule with this Id is removed and rebuilt from req. Returning straight away
                // ends the enumeration over the changed list.
                if (job.Name.Equals(req.Id.ToString()))
                {
                    JobManager.RemoveJob(req.Id.ToString());
                    ScheduleJob(req);
                    JobManager.Start();
                    return "Modification de la planification réussie.";
                }
            }
            // No schedule had this name, so one is added fresh and the scheduler is restarted
            // before returning.
            ScheduleJob(req);
            JobManager.Start();
            return "Ajout de la planification réussi.";
        }
        /// <summary>
        /// Suppresion d'un job dans le scheduler
        /// </summary>
        /// <param name="code_requete"></param>
        /// <returns></returns>
        public string SupprimerRequete(int code_requete)
        {
            // Removes the schedule named with code_requete. The scheduler is restarted on every
            // path, including when an exception is caught, so a failure does not leave the other
            // jobs stopped.
            try
            {
                JobManager.StopAndBlock();
                foreach (var job in JobManager.AllSchedules)
                {
                    if (job.Name.Equals(code_requete.ToString()))
                    {
                        JobManager.RemoveJob(code_requete.ToString());
                        JobManager.Start();
                        return "Suppression de la planification réussie.";
                    }
                }
                JobManager.Start();
                return "Planification non trouvée.";
            }
            catch
            {
               JobManager.Start();
               return "Echec de la suppression de la planification.";
            }
        }

        private void ExecuteJob(Requete req)
        {
            // Each scheduled run resolves its IOpenDataJob from a new scope that is disposed when
            // the run ends, rather than using the registry's injected job.
            using (var scope = ServiceScopeFactory.CreateScope())
            {
                // get the service
                var job = scope.ServiceProvider.GetService<IOpenDataJob>();

                job.Requete = req;
                job.Execute();
            }
        }
	}
}
